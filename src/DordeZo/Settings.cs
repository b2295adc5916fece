/*
 * Holds host and API settings read from the JSON text asset "local_configure/Settings" in
 * Resources. Default loads it on first access and caches it. A missing asset makes the load throw,
 * and the next access tries again because sDefault stays null.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace DordeZo
{
    public class Settings
    {
        public Settings()
        {
        }

        static Settings sDefault;
        public static Settings Default
        {
            get
            {
                if (sDefault == null)
                {
                    LoadSettings();
                }
                return sDefault;
            }
        }

        public string OpenIdHost { get; set; }

        public string DordeZoHost { get; set; }

        public string MediaHost { get; set; }

        public string HelpApi { get; set; }

        public string ResourceApi { get; set; }

        public OpenIdSettings OpenIdSettings { get; set; }

        public string FactoryDordeZoHost { get; set; }

        public string FactoryUploadDordeZoHost { get; set; }

        public OpenIdSettings FactoryOpenIdSettings { get; set; }
        private static void LoadSettings()
        {
            TextAsset settingsAsset = Resources.Load("local_configure/Settings") as TextAsset;
            // Json.NET maps the JSON property names onto the properties above.
            Settings settings = JsonConvert.DeserializeObject<Settings>(settingsAsset.text);
            sDefault = settings;
        }
    }
}
