/*
 * Lazily deserializes one shared settings object from a JSON text resource on the first read of
 * Default, then returns that same object; it holds one font-name array for iOS and one for
 * Android.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace DordeZo {
	public class FontSettings {
		private static FontSettings sDefault;

		public FontSettings () {
		}

		public static FontSettings Default {
			get {
				if(sDefault == null) {
					LoadSettings();
				}
				return sDefault;
			}
		}

		public string[] iosFontList;
		public string[] andoridFontList;

		private static void LoadSettings(){
            TextAsset asset = Resources.Load("local_configure/FontSettings") as TextAsset;
			FontSettings iosLists = JsonConvert.DeserializeObject<FontSettings>(asset.text);

			sDefault = iosLists;
		}
	}
}
