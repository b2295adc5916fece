/*
 * Resolves a Font for a requested family and style, depending on the current language from
 * OptionsService. LoadResourceFonts loads the Montserrat faces asynchronously from Resources into
 * fontList, so English lookups only find them after that coroutine has progressed. For "zh-Hans",
 * GetFont builds dynamic fonts from OS-installed families and appends them to the same fontList,
 * which serves as a lookup cache. Chinese lookups try the named family first, then a cached
 * DEFAULT entry, then the first installed family from a fixed candidate list, preferring one whose
 * styled name is also installed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DordeZo.Services{
	public class FontService
	{
		private static FontService _instance;

		public static FontService Default {
			get {
				if(_instance == null) {
					_instance = new FontService();
				}
				return _instance;
			}
		}

		private const string DefaultFontKey = "DEFAULT";
		
		/// <summary>
		/// LoadResourceFonts splits each key on spaces into family and style, so "Montserrat" gets
		/// a null style. That matches how GetFont turns FontStyle.Normal into a null style.
		/// </summary>
		private Dictionary<string, string> MontserratFontFileName = new Dictionary<string, string>() {
			{"Montserrat Black", "font/montserrat/Montserrat-Black"},
			{"Montserrat Bold", "font/montserrat/Montserrat-Bold"},
			{"Montserrat ExtraBold", "font/montserrat/Montserrat-ExtraBold"},
			{"Montserrat ExtraLight", "font/montserrat/Montserrat-ExtraLight"},
			{"Montserrat Light", "font/montserrat/Montserrat-Light"},
			{"Montserrat Medium", "font/montserrat/Montserrat-Medium"},
			{"Montserrat", "font/montserrat/Montserrat-Regular"},
			{"Montserrat SemiBold", "font/montserrat/Montserrat-SemiBold"},
			{"Montserrat Thin", "font/montserrat/Montserrat-Thin"}
		};

		private class FontData {
			public string name;
			public string style;
			public string language;
			public Font font;
		}

		/// <summary>
		/// Candidate families in order of preference. The Chinese branch picks the first installed
		/// one, and the final fallback passes the whole array to CreateDynamicFontFromOSFont.
		/// </summary>
		private string[] defaultFontName() {
			return new string[]{ "PingFang SC", "Noto Sans CJK SC", 
				"Noto Sans SC", 
				"MI LANTING" };
		}

		private List<FontData> fontList = new List<FontData>();

		private FontService() {
		}

		public bool LoadFinish { get; private set; }

		/// <summary>
		/// Yields once per font so the loads spread across frames. A load that returns no Font
		/// still adds an entry with a null font, and LoadFinish becomes true only after every entry
		/// has been processed.
		/// </summary>
		public IEnumerator LoadResourceFonts() {
			foreach(var p in MontserratFontFileName) {
				string filename = p.Value;
				ResourceRequest resReq = Resources.LoadAsync<Font>(filename);
				yield return resReq;
				Font font = resReq.asset as Font;
				string[] nameAndStyle = p.Key.Split(' ');
				FontData data = new FontData() {
					name = nameAndStyle[0],
					style = nameAndStyle.Length >= 2 ? nameAndStyle[1] : null,
					language = "en",
					font = font,
				};
				fontList.Add(data);
			}

			LoadFinish = true;
		}

		/// <summary>
		/// The cache lookup compares name and style only, not language. On a miss, a font is
		/// created only if a family named exactly `name` is installed, preferring "name style" when
		/// that also exists (e.g. "X" with "Bold" picks "X Bold"). The new font is cached under the
		/// requested name and style, and null is returned when the family is absent.
		/// </summary>
		private Font getFontByName(string name, string style, string lang) {
			var item = fontList.Find((FontData f) => {
					return f.name == name && f.style == style;
				});
			if(item != null) {
				return item.font;
			}
			else {
				string fn = name;
				if(!string.IsNullOrEmpty(style)){
					fn += " " + style;
				}
				string[] allfont = Font.GetOSInstalledFontNames();
				var fonnames = allfont.Where(n => n == name);
				if(fonnames.Any()) {
					string fontname = null;
					var styledFont = allfont.Where(n => n == fn);
					if(styledFont.Any())
						fontname = styledFont.First();
					else
						fontname = fonnames.First();
					Font ret = Font.CreateDynamicFontFromOSFont(fontname, 16);
					FontData data = new FontData() {
						name = name,
						style = style,
						language = lang,
						font = ret,
					};
					fontList.Add(data);
					return ret;
				}
			}
			return null;
		}

		/// <summary>
		/// Normal (and any unlisted style) maps to null, so it matches the unstyled cache entries.
		/// </summary>
		public Font GetFont(string name = null, FontStyle style = FontStyle.Normal) {
			string styleStr = null;
			switch(style) {
				case FontStyle.Bold:
					styleStr = "Bold";
					break;
				case FontStyle.Italic:
					styleStr = "Italic";
					break;
				case FontStyle.BoldAndItalic:
					styleStr = "Bold Italic";
					break;
				default:
					break;
			}
			string expected_style = styleStr;
			return GetFont(name, expected_style);
		}

		private Font defaultFontCache = null;

		/// <summary>
		/// Empty strings become null because the cached entries store null styles and are compared
		/// with ==.
		/// </summary>
		public Font GetFont(string name = null, string style = null) {
			if(string.IsNullOrEmpty(style)) {
				style = null;
			}
			if(string.IsNullOrEmpty(name)) {
				name = null;
			}
			string lang = OptionsService.Default.Language;
			// Example: GetFont(null, FontStyle.Bold) sets style "Bold" and name "Montserrat",
			// which matches the "Montserrat Bold" entry. Italic has no entry, so it falls through
			// to defaultFontCache.
			if(lang == "en") {
				if(name == null) {
					name = "Montserrat";
				}
				var fd = fontList.Find((FontData f) => {
					return f.style == style && f.name == name;
				});
				if(fd != null)
					return fd.font;
			}
			else if(lang == "zh-Hans") {
				Font ret = null;
				if(!string.IsNullOrEmpty(name)){
					ret = getFontByName(name, style, lang);
				} else {
					// Without a name, the lookup hits a DEFAULT entry saved by an earlier call
					// with the same style.
					ret = getFontByName(DefaultFontKey, style, lang);
				}
				if(ret != null) {
					return ret;
				}
				string[] possibleFontName = defaultFontName();
				string[] allfont = Font.GetOSInstalledFontNames();
				string fontname = null;
				// The first installed candidate is kept as the unstyled choice, and the loop stops
				// at the first installed candidate whose styled name is also installed. Example:
				// style "Bold", with the first candidate installed unstyled only and the second
				// installed with " Bold", selects the second's bold name.
				for(int i = 0; i < possibleFontName.Length; i++) {
					string fname = possibleFontName[i];
					if(!allfont.Contains(fname))
						continue;
					if(string.IsNullOrEmpty(fontname))
						fontname = fname;
					string styledName = fname;
					if(!string.IsNullOrEmpty(style))
						styledName += " " + style;
					if(allfont.Contains(styledName)) {
						fontname = styledName;
						break;
					}
				}
				if(string.IsNullOrEmpty(fontname)) {
					return null;
				}
				// Cached under DEFAULT even when a named family was requested, so later unnamed
				// calls with this style reuse it.
				Font font = Font.CreateDynamicFontFromOSFont(fontname, 16);
				FontData data = new FontData() {
					name = DefaultFontKey,
					style = style,
					language = lang,
					font = font,
				};
				fontList.Add(data);
				return font;
			}
			// Other languages, and English misses, share one font built from the whole candidate
			// list. It is created once and returned for any name or style.
			if(defaultFontCache == null)
				defaultFontCache = Font.CreateDynamicFontFromOSFont(defaultFontName(), 16);
			return defaultFontCache;
		}

		public static Font GetDynamicFont() {
			return Default.GetFont(null, (string)null);
		}

	}
}
