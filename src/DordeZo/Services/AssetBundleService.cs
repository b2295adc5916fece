/*
 * Tracks the name, URL and hash of each asset bundle in a dictionary that StorageService persists
 * under ConfigName. Load replaces the in-memory dictionary with the stored one, and PushBundle
 * adds or replaces one entry and then saves the whole dictionary. TryGet reads from memory only.
 * Load therefore has to run before TryGet or PushBundle if earlier entries are to be seen or kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DordeZo.Services
{
    public class AssetBundleService
    {
        private static AssetBundleService _instance;

        public const string ConfigName = "Assets.Info";

        private Dictionary<string, BundleInfo> bundleDict = new Dictionary<string, BundleInfo>();

        public class BundleInfo
        {
            public string Name { get; set; }
            public string Url { get; set; }
            public string Hash { get; set; }
        }

        private AssetBundleService()
        {
        }

        public static AssetBundleService Default
        {
            get { return _instance ?? (_instance = new AssetBundleService()); }
        }

        public static string FileName<T>(string planetName)
        {
            // Joins the type name and the planet with an underscore, all in lower case, so
            // FileName<Texture2D>("Earth") gives "texture2d_earth".
            return string.Format("{0}_{1}", typeof(T).Name, planetName).ToLower();
        }

        public static string PlatformName
        {
            get
            {
                var platform = Application.platform;

                var platformName = string.Empty;

                // Any platform not listed here gives an empty string.
                switch (platform)
                {
                    case RuntimePlatform.Android:
                        platformName = "android";
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        platformName = "ios";
                        break;
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.WindowsPlayer:
                        platformName = "win";
                        break;
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                        platformName = "mac";
                        break;
                }

                return platformName;
            }
        }

        private void load()
        {
            bundleDict = StorageService.Default.Get(ConfigName, new Dictionary<string, BundleInfo>());
        }

        private void save()
        {
            StorageService.Default.Save(ConfigName, bundleDict);
        }

        public void Load()
        {
            load();
        }

        public void PushBundle(string name, string url, string hash)
        {
            var info = new BundleInfo
            {
                Name = name,
                Url = url,
                Hash = hash
            };

            // An entry with the same name is replaced, not added a second time.
            bundleDict[name] = info;

            save();
        }

        public bool TryGet(string name, out BundleInfo bundleInfo)
        {
            return bundleDict.TryGetValue(name, out bundleInfo);
        }
    }
}
