/*
 * Describes one released app package and stores its version as a single integer, with
 * VersionString converting between that integer and dotted text.
 */
using System;

namespace DordeZo
{
    public class AppPackage
    {
        public int Id { get; set; }

        public string AppName { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// Version packs major*10000 + minor*100 + patch, so 10203 reads as "1.2.3". The setter
        /// reverses this and parses at most three parts, so "2.5" gives 20500 and a non-numeric
        /// part throws.
        /// </summary>
        public string VersionString
        {
            get
            {
                var majorVersion = Version / 10000;
                var minorVersion = Version % 10000 / 100;
                var patch = Version % 100;

                return string.Format("{0}.{1}.{2}", majorVersion, minorVersion, patch);
            }
            set
            {
                var someVersion = value.Split('.');
                var multiply = new int[] { 10000, 100, 1 };
                var version = 0;

                for (int i = 0; i < someVersion.Length && i < 3; i++)
                {
                    version += multiply[i] * int.Parse(someVersion[i]);
                }

                Version = version;
            }
        }

        public DateTime UpdateTime { get; set; }

        public string Url { get; set; }

        public PackageType Type { get; set; }

        public string Comment { get; set; }

        public PackagePlatform Platform { get; set; }
    }
}
