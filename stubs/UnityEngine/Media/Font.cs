// Stand-in for UnityEngine.Font (Unity engine): a named font with no glyphs (nothing is rasterised).
// GetOSInstalledFontNames asks fontconfig (`fc-list`) for the machine's font families and full names,
// so an OS font is "installed" here exactly when it is on this machine; no fc-list gives none.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public class Font : Object
    {
        private static string[] s_OSFonts;

        public Font() { }
        public Font(string name) { this.name = name; }

        public string[] fontNames { get; set; } = new string[0];
        public int fontSize { get; private set; }
        public bool dynamic { get; private set; }

        public static string[] GetOSInstalledFontNames()
        {
            if (s_OSFonts == null)
            {
                var names = new SortedSet<string>(StringComparer.Ordinal);
                try
                {
                    var psi = new ProcessStartInfo("fc-list") { RedirectStandardOutput = true, UseShellExecute = false };
                    psi.ArgumentList.Add("--format");
                    psi.ArgumentList.Add("%{family}|%{fullname}\\n");
                    using (var p = Process.Start(psi))
                    {
                        string line;
                        while ((line = p.StandardOutput.ReadLine()) != null)
                        {
                            foreach (var part in line.Split('|'))
                            {
                                var first = part.Split(',')[0].Trim();
                                if (first.Length > 0)
                                {
                                    names.Add(first);
                                }
                            }
                        }
                        p.WaitForExit();
                    }
                }
                catch (Exception)
                {
                    // No fontconfig: no OS fonts.
                }
                s_OSFonts = new List<string>(names).ToArray();
            }
            return (string[])s_OSFonts.Clone();
        }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            return CreateDynamicFontFromOSFont(new[] { fontname }, size);
        }

        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size)
        {
            return new Font(fontnames.Length > 0 ? fontnames[0] : "") { fontNames = fontnames, fontSize = size, dynamic = true };
        }
    }
}
