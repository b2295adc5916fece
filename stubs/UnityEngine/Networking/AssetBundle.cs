// Stand-in for UnityEngine.AssetBundle, AssetBundleRequest, Caching and
// Hash128 (Unity engine). A bundle is a zip (System.IO.Compression) of files named after their
// assets: `<asset>.prefab` (view JSON, built by core's ViewLoader into a GameObject), `.png`/`.jpg`
// (Texture2D through LoadImage; a Sprite or a Material holding it when asked for those types;
// LoadAllAssets gives the Texture2D and its Sprite, as for a texture imported as a sprite), `.mat` (a
// Material, its JSON {"name":..,"mainTexture":..} naming an image of the bundle when it holds one), and
// text files (`.json`, `.txt`, `.xml`, `.bytes`, ...) as TextAsset. Assets are found by name without
// extension, file name or full path, case-insensitively, and each is made once per bundle.
// Loads finish at once (the *Request objects are already done). Caching keeps downloaded bundles on
// disk under Application.temporaryCachePath/UnityCache/<sha1 of the url>/<hash>.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly List<KeyValuePair<string, byte[]>> entries;
        private readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

        internal AssetBundle(List<KeyValuePair<string, byte[]>> entries)
        {
            this.entries = entries;
        }

        /// <summary>The files of a bundle zip, in zip order; throws InvalidDataException for a bad zip.</summary>
        internal static List<KeyValuePair<string, byte[]>> ReadEntries(byte[] zip, string source)
        {
            try
            {
                var list = new List<KeyValuePair<string, byte[]>>();
                using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
                {
                    foreach (var e in archive.Entries)
                    {
                        if (e.FullName.EndsWith("/"))
                        {
                            continue;
                        }
                        using (var s = e.Open())
                        using (var m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            list.Add(new KeyValuePair<string, byte[]>(e.FullName, m.ToArray()));
                        }
                    }
                }
                return list;
            }
            catch (InvalidDataException e)
            {
                throw new InvalidDataException("Failed to decompress data for the AssetBundle '" + source + "': " + e.Message);
            }
        }

        public Object LoadAsset(string name, Type type)
        {
            foreach (var e in Find(name))
            {
                var o = Make(e, type);
                if (o != null)
                {
                    return o;
                }
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var o = LoadAsset(name, type);
            return new AssetBundleRequest(o == null ? new Object[0] : new[] { o });
        }

        public Object[] LoadAllAssets()
        {
            var all = new List<Object>();
            foreach (var e in entries)
            {
                var o = Make(e, typeof(Object));
                if (o != null)
                {
                    all.Add(o);
                }
                if (o is Texture2D)
                {
                    all.Add(Make(e, typeof(Sprite)));
                }
            }
            return all.ToArray();
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return new AssetBundleRequest(LoadAllAssets());
        }

        /// <summary>The bundle becomes null; with true the assets made from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (var o in made.Values)
                {
                    DestroyImmediate(o, true);
                }
            }
            made.Clear();
            DestroyImmediate(this);
        }

        private List<KeyValuePair<string, byte[]>> Find(string name)
        {
            var found = new List<KeyValuePair<string, byte[]>>();
            if (this == null || string.IsNullOrEmpty(name))
            {
                return found;
            }
            foreach (var e in entries)
            {
                string n = e.Key;
                if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(n), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase))
                {
                    found.Add(e);
                }
            }
            return found;
        }

        /// <summary>The entry as an asset of (or assignable to) type, or null when it cannot be one.</summary>
        private Object Make(KeyValuePair<string, byte[]> entry, Type type)
        {
            string ext = Path.GetExtension(entry.Key).ToLowerInvariant();
            string kind;
            if (ext == ".prefab")
            {
                kind = "prefab";
            }
            else if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
            {
                kind = type == typeof(Sprite) ? "sprite" : type == typeof(Material) ? "material" : "texture";
            }
            else if (ext == ".mat")
            {
                kind = "mat";
            }
            else
            {
                kind = "text";
            }
            Object o;
            string key = entry.Key + "|" + kind;
            if (!made.TryGetValue(key, out o))
            {
                o = Build(entry, kind);
                if (o == null)
                {
                    return null;
                }
                o.name = Path.GetFileNameWithoutExtension(entry.Key);
                made[key] = o;
            }
            if (type.IsInstanceOfType(o))
            {
                return o;
            }
            var go = o as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        private Object Build(KeyValuePair<string, byte[]> entry, string kind)
        {
            if (kind == "prefab")
            {
                return ViewLoader.Build(JObject.Parse(Encoding.UTF8.GetString(entry.Value)));
            }
            if (kind == "text")
            {
                return new TextAsset(entry.Value);
            }
            if (kind == "mat")
            {
                // The texture it names, if the bundle holds one (the material's own file may share the name).
                var image = Find((string)JObject.Parse(Encoding.UTF8.GetString(entry.Value))["mainTexture"]).Find(e => e.Key != entry.Key);
                return new Material(Shader.Find("Standard")) { mainTexture = image.Key == null ? null : Make(image, typeof(Texture2D)) as Texture2D };
            }
            var tex = new Texture2D(2, 2);
            if (!tex.LoadImage(entry.Value))
            {
                return null;
            }
            tex.name = Path.GetFileNameWithoutExtension(entry.Key);
            if (kind == "sprite")
            {
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            if (kind == "material")
            {
                return new Material(Shader.Find("Standard")) { mainTexture = tex };
            }
            return tex;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object[] all)
        {
            allAssets = all;
        }

        public Object asset => allAssets.Length > 0 ? allAssets[0] : null;
        public Object[] allAssets { get; private set; }
        public override bool isDone => true;
    }

    public static class Caching
    {
        private static string Root => Path.Combine(Application.temporaryCachePath ?? Path.GetTempPath(), "UnityCache");

        internal static string FileFor(string url, Hash128 hash)
        {
            string key = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url.Split('?')[0])));
            return Path.Combine(Root, key, hash.ToString(), "__data");
        }

        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return hash.isValid && !string.IsNullOrEmpty(url) && File.Exists(FileFor(url, hash));
        }
    }

    /// <summary>128 bits written as 32 hex digits; Parse reads up to 32 (missing or bad digits count as 0).</summary>
    public struct Hash128 : IEquatable<Hash128>
    {
        private readonly ulong hi, lo;

        private Hash128(ulong hi, ulong lo)
        {
            this.hi = hi;
            this.lo = lo;
        }

        public bool isValid => hi != 0 || lo != 0;

        public static Hash128 Parse(string hashString)
        {
            ulong h = 0, l = 0;
            for (int i = 0; i < 32; i++)
            {
                int d = hashString != null && i < hashString.Length ? HexValue(hashString[i]) : 0;
                if (i < 16)
                {
                    h = h << 4 | (uint)d;
                }
                else
                {
                    l = l << 4 | (uint)d;
                }
            }
            return new Hash128(h, l);
        }

        private static int HexValue(char c)
        {
            return c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'f' ? c - 'a' + 10 : c >= 'A' && c <= 'F' ? c - 'A' + 10 : 0;
        }

        public override string ToString()
        {
            return hi.ToString("x16") + lo.ToString("x16");
        }

        public bool Equals(Hash128 other)
        {
            return hi == other.hi && lo == other.lo;
        }

        public override bool Equals(object obj)
        {
            return obj is Hash128 && Equals((Hash128)obj);
        }

        public override int GetHashCode()
        {
            return (hi ^ lo).GetHashCode();
        }
    }
}
