// Stand-in for the app's web backend (its database and file store): the state the server stand-in
// keeps in memory, read from data/seed.json and data/locations.json at start, and the files it
// serves (asset bundles zipped from seed views, Vuforia marker zips, PNG/JPG images, placeholder
// videos and app packages), all generated at start from that text seed.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using StbImageWriteSharp;

namespace DordeZo.Server
{
    public class Client
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public List<string> Scopes { get; set; } = new();
        public List<string> Roles { get; set; } = new();
    }

    public class Token
    {
        public string ClientId;
        public List<string> Roles;
        public DateTime Expires;
    }

    /// <summary>A text in several languages, keyed "en" and "zh"; falls back to "en".</summary>
    public class Text : Dictionary<string, string>
    {
        public string In(string lang) => TryGetValue(lang, out var s) ? s : TryGetValue("en", out s) ? s : Values.FirstOrDefault();
    }

    public class Product
    {
        public string Id { get; set; }
        public string Key { get; set; }
        public string SerialNumber { get; set; }
        public string ProductType { get; set; }
        public int MaxDeviceCount { get; set; }
        public string Marker { get; set; }
        public string Options { get; set; }
        public Text Name { get; set; }
        public Text Description { get; set; }
    }

    public class PlanetInfo
    {
        public string Locale { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
    }

    public class Planet
    {
        public string Id { get; set; }
        public string Key { get; set; }
        public string SerialNumber { get; set; }
        public List<PlanetInfo> Infos { get; set; } = new();
    }

    public class Entity
    {
        public string Id { get; set; }
        public int SerialNumber { get; set; }
        public string SN { get; set; }
        public string PlanetKey { get; set; }
        public int MaxDeviceCount { get; set; }
        public string Marker { get; set; }
        public string Name { get; set; }
        public string Options { get; set; }
        public DateTime IDCreateTime { get; set; }
        public DateTime ActivateTime { get; set; }
        public DateTime LastActiveTime { get; set; }
        /// <summary>Device ids bound to this globe or card, first bound first.</summary>
        public List<string> Devices { get; set; } = new();
    }

    public class Attachment
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public Text Title { get; set; }
        public Text Content { get; set; }
        public string Url { get; set; }
        public string Thumbnail { get; set; }
    }

    public class Location
    {
        public string Id { get; set; }
        public string Planet { get; set; }
        public Text Name { get; set; }
        public Text Description { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public float Diameter { get; set; }
        public string FeatureType { get; set; }
        public int Level { get; set; }
        public DateTime UpdateTime { get; set; }
        public int Status { get; set; }
        public List<Attachment> Attachments { get; set; } = new();
    }

    public class Package
    {
        public int Id { get; set; }
        public string AppName { get; set; }
        public int Version { get; set; }
        public DateTime UpdateTime { get; set; }
        public int Type { get; set; }
        public int Platform { get; set; }
        public string Comment { get; set; }
    }

    public class MarkerTarget
    {
        public string Kind { get; set; }
        public string Name { get; set; }
        public string Size { get; set; }
    }

    public class Seed
    {
        public int TokenLifetimeSeconds { get; set; } = 3600;
        public List<Client> Clients { get; set; } = new();
        public List<Product> Products { get; set; } = new();
        public List<Planet> Planets { get; set; } = new();
        public List<Entity> Entities { get; set; } = new();
        public List<Package> Packages { get; set; } = new();
        /// <summary>Marker dataset name to its targets: served as markers/{name}.zip holding {name}.xml and {name}.dat.</summary>
        public Dictionary<string, List<MarkerTarget>> Markers { get; set; } = new();
        /// <summary>Planet texture names: each gives the bundles sprite_{a}avatar, sprite_{a}virtualavatar, material_{a}.</summary>
        public List<string> Assets { get; set; } = new();
        /// <summary>Bundle name to its entries (file name to view JSON or text).</summary>
        public Dictionary<string, Dictionary<string, JsonNode>> Bundles { get; set; } = new();
        /// <summary>Image name to its colour [r, g, b]: served as img/{name}.png and img/{name}.jpg.</summary>
        public Dictionary<string, int[]> Images { get; set; } = new();
        public List<string> MarkerImages { get; set; } = new();
        public List<string> Videos { get; set; } = new();
        /// <summary>Language folder ("en", "zh-hans") to the help page's "title" and "body"; also the languages /res serves.</summary>
        public Dictionary<string, Dictionary<string, string>> Help { get; set; } = new();
    }

    public class MediaFile
    {
        public byte[] Data;
        public string ContentType;
        public string Hash;
    }

    public class Store
    {
        public static readonly JsonSerializerOptions Json = new() { PropertyNameCaseInsensitive = true, PropertyNamingPolicy = null, ReadCommentHandling = JsonCommentHandling.Skip };

        public readonly object Lock = new();
        public readonly Seed Seed;
        public readonly List<Location> Locations;
        public readonly ConcurrentDictionary<string, Token> Tokens = new();
        /// <summary>Files by path below /files/.</summary>
        public readonly Dictionary<string, MediaFile> Files = new();
        /// <summary>Tag name to file path below /files/.</summary>
        public readonly Dictionary<string, string> Tags = new();

        public Store(string dataDir)
        {
            Seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(dataDir, "seed.json")), Json);
            Locations = JsonSerializer.Deserialize<List<Location>>(File.ReadAllText(Path.Combine(dataDir, "locations.json")), Json);
            BuildFiles();
        }

        /// <summary>The seed folder: beside the binary (copied there by the build), else the working folder or its stubs/Server.</summary>
        public static string FindDataDir()
        {
            foreach (var d in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), Path.Combine(Directory.GetCurrentDirectory(), "stubs", "Server") })
            {
                if (File.Exists(Path.Combine(d, "data", "seed.json"))) return Path.Combine(d, "data");
            }
            throw new FileNotFoundException("stubs/Server/data/seed.json not found");
        }

        void Add(string path, byte[] data, string type, string tag = null)
        {
            Files[path] = new MediaFile { Data = data, ContentType = type, Hash = Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant() };
            if (tag != null) Tags[tag] = path;
        }

        void BuildFiles()
        {
            foreach (var (name, rgb) in Seed.Images)
            {
                Add($"img/{name}.png", Image(rgb, false), "image/png", name);
                Add($"img/{name}.jpg", Image(rgb, true), "image/jpeg");
            }
            foreach (var a in Seed.Assets)
            {
                var rgb = Seed.Images.TryGetValue(a, out var c) ? c : new[] { 128, 128, 128 };
                Bundle($"sprite_{a}avatar", new() { [$"{a}avatar.png"] = Image(rgb, false) });
                Bundle($"sprite_{a}virtualavatar", new() { [$"{a}virtualavatar.png"] = Image(rgb, false) });
                Bundle($"material_{a}", new() { [$"{a}.mat"] = Encoding.UTF8.GetBytes($"{{\"name\":\"{a}\",\"mainTexture\":\"{a}\"}}") });
            }
            foreach (var (name, entries) in Seed.Bundles)
            {
                Bundle(name, entries.ToDictionary(e => e.Key, e => Encoding.UTF8.GetBytes(
                    e.Value is JsonValue v && v.TryGetValue(out string s) ? s : e.Value.ToJsonString(new JsonSerializerOptions { WriteIndented = true }))));
            }
            foreach (var (name, targets) in Seed.Markers)
            {
                var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<QCARConfig>\n  <Tracking>\n");
                foreach (var t in targets) xml.Append($"    <{t.Kind ?? "ImageTarget"} name=\"{t.Name}\" size=\"{t.Size ?? "100 100"}\" />\n");
                xml.Append("  </Tracking>\n</QCARConfig>\n");
                var dat = $"Vuforia dataset stand-in: {name}; targets {string.Join(", ", targets.Select(t => t.Name))}\n";
                Add($"markers/{name}.zip", Zip(new() { [name + ".xml"] = Encoding.UTF8.GetBytes(xml.ToString()), [name + ".dat"] = Encoding.UTF8.GetBytes(dat) }), "application/zip", name);
            }
            // The smallest MP4 a player accepts as a file: one 'ftyp' box.
            var mp4 = new byte[] { 0, 0, 0, 24, (byte)'f', (byte)'t', (byte)'y', (byte)'p', (byte)'i', (byte)'s', (byte)'o', (byte)'m', 0, 0, 2, 0,
                (byte)'i', (byte)'s', (byte)'o', (byte)'m', (byte)'m', (byte)'p', (byte)'4', (byte)'1' };
            foreach (var v in Seed.Videos) Add($"video/{v}.mp4", mp4, "video/mp4");
            foreach (var p in Seed.Packages)
            {
                Add($"packages/{p.AppName}-{p.Version}.apk", Zip(new() { ["AndroidManifest.txt"] = Encoding.UTF8.GetBytes($"{p.AppName} {p.Version} platform {p.Platform} type {p.Type}\n") }), "application/vnd.android.package-archive");
            }
        }

        void Bundle(string name, Dictionary<string, byte[]> entries) => Add($"bundles/{name}", Zip(entries), "application/octet-stream", name);

        static byte[] Zip(Dictionary<string, byte[]> entries)
        {
            using var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                foreach (var (name, data) in entries)
                {
                    var e = zip.CreateEntry(name);
                    e.LastWriteTime = new DateTimeOffset(2018, 6, 29, 0, 0, 0, TimeSpan.Zero);
                    using var s = e.Open();
                    s.Write(data);
                }
            }
            return ms.ToArray();
        }

        /// <summary>An 8x8 image of one colour, as PNG or JPG.</summary>
        static byte[] Image(int[] rgb, bool jpg)
        {
            const int n = 8;
            var px = new byte[n * n * 4];
            for (var i = 0; i < n * n; i++)
            {
                px[i * 4] = (byte)rgb[0]; px[i * 4 + 1] = (byte)rgb[1]; px[i * 4 + 2] = (byte)rgb[2]; px[i * 4 + 3] = 255;
            }
            using var ms = new MemoryStream();
            var w = new ImageWriter();
            if (jpg) w.WriteJpg(px, n, n, ColorComponents.RedGreenBlueAlpha, ms, 90);
            else w.WritePng(px, n, n, ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        /// <summary>A tag name as the client builds it, "{name}_{platform}_{engineVersion}", or the bare name.</summary>
        public MediaFile FindTag(string tag, out string path)
        {
            if (Tags.TryGetValue(tag, out path)) return Files[path];
            var m = System.Text.RegularExpressions.Regex.Match(tag, @"^(.+)_[A-Za-z]*_\d+$");
            if (m.Success && Tags.TryGetValue(m.Groups[1].Value, out path)) return Files[path];
            path = null;
            return null;
        }
    }
}
