// Stand-in for the app's web backend: the OpenID token endpoint, the DordeZo API (globes and cards
// bound to devices, catalogue, factory search and options, locations, app updates), the media host
// (/tag/{name} and its files), the resource host (marker images, videos) and the help page.
// ASP.NET Core minimal API; every reply is computed from the request and the in-memory Store.
// Start: `dotnet run --project stubs/Server [--urls http://127.0.0.1:5080]`, or ServerHost.Start(url) in-process.
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace DordeZo.Server
{
    public static class ServerHost
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static void Main(string[] args)
        {
            var app = Build(args, null);
            Console.WriteLine("[Server] data: " + Store.FindDataDir());
            app.Run();
        }

        /// <summary>Builds and starts the server on url; stop it with StopAsync.</summary>
        public static WebApplication Start(string url = DefaultUrl)
        {
            var app = Build(Array.Empty<string>(), url);
            app.Start();
            return app;
        }

        static WebApplication Build(string[] args, string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (url != null || string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls(url ?? DefaultUrl);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            Map(app, new Store(Store.FindDataDir()));
            return app;
        }

        // ---- helpers ----

        static IResult Fail(int status, string message) => Results.Json(new { Status = status, Message = message }, statusCode: status);

        static IResult Ok(object body) => Results.Json(body);

        static string Base(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";

        /// <summary>Seed paths starting with '/' are made absolute on the host the client called.</summary>
        static string Abs(HttpContext c, string path) => string.IsNullOrEmpty(path) || !path.StartsWith('/') ? path : Base(c) + path;

        static string Lang(HttpContext c)
        {
            var l = c.Request.Headers.AcceptLanguage.ToString().Split(',', ';')[0].Trim().ToLowerInvariant();
            return l.StartsWith("zh") ? "zh" : "en";
        }

        static string Device(HttpContext c) => c.Request.Headers["mx-device-id"].ToString();

        /// <summary>Null when the bearer token was issued here, has not expired and has the role (if asked); else the 401/403 reply.</summary>
        static IResult Auth(Store s, HttpContext c, string role, out Token token)
        {
            token = null;
            var h = c.Request.Headers.Authorization.ToString();
            if (!h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !s.Tokens.TryGetValue(h.Substring(7).Trim(), out token))
                return Fail(401, "Unauthorized: no valid access token");
            if (token.Expires <= DateTime.UtcNow)
            {
                s.Tokens.TryRemove(h.Substring(7).Trim(), out _);
                return Fail(401, "Unauthorized: access token expired");
            }
            if (role != null && !token.Roles.Contains(role)) return Fail(403, "Forbidden: role " + role + " required");
            return null;
        }

        static async Task<T> Body<T>(HttpContext c) where T : new()
        {
            try { return await JsonSerializer.DeserializeAsync<T>(c.Request.Body, Store.Json) ?? new T(); }
            catch (JsonException) { return default; }
        }

        static async Task<IFormCollection> Form(HttpContext c) => c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : new FormCollection(null);

        static object EntityView(HttpContext c, Entity e) => new
        {
            e.Id, e.IDCreateTime, e.SerialNumber, e.PlanetKey, e.ActivateTime,
            AccountId = e.Devices.FirstOrDefault(),
            e.LastActiveTime,
            AttachmentUrl = e.Marker == null ? null : $"{Base(c)}/files/markers/{e.Marker}.zip",
            e.Options, e.MaxDeviceCount, e.SN, e.Name
        };

        static object LocationView(HttpContext c, Location l, string lang, bool details) => new
        {
            Name = l.Name?.In(lang), l.Id, Description = l.Description?.In(lang), l.Latitude, l.Longitude, l.Diameter,
            l.FeatureType, l.Level, l.UpdateTime, l.Status,
            Attachments = !details ? null : l.Attachments.Select(a => new
            {
                a.Id, Title = a.Title?.In(lang), Url = Abs(c, a.Url), Content = a.Content?.In(lang), Thumbnail = Abs(c, a.Thumbnail), a.Type
            }).ToList()
        };

        static int[] Levels(string level)
        {
            if (string.IsNullOrWhiteSpace(level)) return new[] { 0, 10 };
            var p = level.Split('-');
            int.TryParse(p[0].Trim(), out var min);
            if (p.Length == 1) return new[] { min, min };
            return new[] { min, int.TryParse(p[1].Trim(), out var max) ? max : 10 };
        }

        static List<T> Page<T>(IEnumerable<T> all, int start, int limit, out int total)
        {
            var list = all.ToList();
            total = list.Count;
            var q = list.Skip(Math.Max(0, start));
            return (limit > 0 ? q.Take(limit) : q).ToList();
        }

        class EntitySearch
        {
            public string Planet { get; set; }
            public string DeviceId { get; set; }
            public string Query { get; set; }
            public string SerialNumber { get; set; }
            public int Start { get; set; }
            public int Limit { get; set; }
        }

        class LocationSearch
        {
            public string Planet { get; set; }
            public string Level { get; set; }
            public bool IncludeDetails { get; set; }
            public string LastUpdate { get; set; }
            public List<string> Id { get; set; }
            public int Start { get; set; }
            public int Limit { get; set; }
        }

        // ---- routes ----

        static void Map(WebApplication app, Store s)
        {
            var seed = s.Seed;

            app.MapPost("/connect/token", async (HttpContext c) =>
            {
                var f = await Form(c);
                var client = seed.Clients.FirstOrDefault(x => x.ClientId == f["client_id"]);
                if (client == null || client.ClientSecret != f["client_secret"])
                    return Results.Json(new { error = "invalid_client" }, statusCode: 400);
                if (f["grant_type"] != "client_credentials")
                    return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);
                var scopes = f["scope"].ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (scopes.Any(x => !client.Scopes.Contains(x)))
                    return Results.Json(new { error = "invalid_scope" }, statusCode: 400);
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
                s.Tokens[token] = new Token { ClientId = client.ClientId, Roles = client.Roles, Expires = DateTime.UtcNow.AddSeconds(seed.TokenLifetimeSeconds) };
                return Results.Json(new
                {
                    access_token = token, expires_in = seed.TokenLifetimeSeconds, token_type = "Bearer",
                    scope = scopes.Length > 0 ? string.Join(' ', scopes) : string.Join(' ', client.Scopes)
                });
            });

            app.MapGet("/api/my/planets", (HttpContext c) =>
            {
                if (Auth(s, c, null, out _) is IResult r) return r;
                var dev = Device(c);
                if (string.IsNullOrEmpty(dev)) return Fail(400, "mx-device-id header required");
                lock (s.Lock)
                    return Ok(new { Status = 200, Message = "", Items = seed.Entities.Where(e => e.Devices.Contains(dev)).Select(e => EntityView(c, e)).ToList() });
            });

            app.MapPost("/api/planet/{op}", async (HttpContext c, string op) =>
            {
                if (Auth(s, c, null, out _) is IResult r) return r;
                var dev = Device(c);
                if (string.IsNullOrEmpty(dev)) return Fail(400, "mx-device-id header required");
                var f = await Form(c);
                lock (s.Lock)
                {
                    var e = seed.Entities.FirstOrDefault(x => x.Id == f["id"]);
                    if (e == null) return Fail(404, "No globe or card with id " + f["id"]);
                    switch (op)
                    {
                        case "combine":
                            if (!e.Devices.Contains(dev))
                            {
                                if (e.MaxDeviceCount > 0 && e.Devices.Count >= e.MaxDeviceCount)
                                    return Fail(409, $"{e.SN} is already bound to {e.Devices.Count} of {e.MaxDeviceCount} devices");
                                e.Devices.Add(dev);
                                if (e.ActivateTime.Year <= 1) e.ActivateTime = DateTime.UtcNow;
                            }
                            e.LastActiveTime = DateTime.UtcNow;
                            return Ok(new { Status = 200, Message = "combined" });
                        case "uncombine":
                            if (!e.Devices.Remove(dev)) return Fail(404, "This device has not bound " + e.Id);
                            return Ok(new { Status = 200, Message = "uncombined" });
                        case "rename":
                            if (!e.Devices.Contains(dev)) return Fail(403, "This device has not bound " + e.Id);
                            var name = f["name"].ToString().Trim();
                            if (name.Length == 0 || name.Length > 32) return Fail(400, "name must be 1 to 32 characters");
                            e.Name = name;
                            return Ok(new { Status = 200, Message = "renamed" });
                    }
                    return Fail(404, "Unknown operation " + op);
                }
            });

            app.MapGet("/api/planets", (HttpContext c) =>
            {
                if (Auth(s, c, null, out _) is IResult r) return r;
                return Ok(new
                {
                    Status = 200, Message = "",
                    Items = seed.Planets.Select(p => new
                    {
                        p.Id, p.Key, Thumbnail = $"{Base(c)}/files/img/{p.Key}.png",
                        Infos = p.Infos.Select((i, n) => new { Id = $"{p.Id}-{n}", TargetId = p.Id, i.Locale, i.Name, i.Content }).ToList(),
                        InfoViewUrl = $"{Base(c)}/help?product={p.Key}", p.SerialNumber
                    }).ToList()
                });
            });

            app.MapGet("/api/productModels", (HttpContext c) =>
            {
                if (Auth(s, c, null, out _) is IResult r) return r;
                var lang = Lang(c);
                return Ok(new
                {
                    Status = 200, Message = "",
                    Items = seed.Products.Select(p => new
                    {
                        p.Id, p.Key, Thumbnail = $"{Base(c)}/files/img/{p.Key}.png", p.SerialNumber,
                        Name = p.Name?.In(lang), Description = p.Description?.In(lang),
                        AttachmentUrl = p.Marker == null ? null : $"{Base(c)}/files/markers/{p.Marker}.zip",
                        p.Options, p.MaxDeviceCount, p.ProductType
                    }).ToList()
                });
            });

            app.MapPost("/api/entity/find", async (HttpContext c) =>
            {
                if (Auth(s, c, "factory", out _) is IResult r) return r;
                var o = await Body<EntitySearch>(c);
                if (o == null) return Fail(400, "JSON EntitySearchOptions expected");
                bool Has(string a, string b) => a != null && a.Contains(b, StringComparison.OrdinalIgnoreCase);
                lock (s.Lock)
                {
                    var q = seed.Entities.Where(e =>
                        (string.IsNullOrEmpty(o.SerialNumber) || Has(e.SN, o.SerialNumber.Trim()) || e.SerialNumber.ToString() == o.SerialNumber.Trim()) &&
                        (string.IsNullOrEmpty(o.Planet) || e.PlanetKey == o.Planet) &&
                        (string.IsNullOrEmpty(o.DeviceId) || e.Devices.Contains(o.DeviceId)) &&
                        (string.IsNullOrEmpty(o.Query) || Has(e.SN, o.Query) || Has(e.Name, o.Query) || Has(e.Id, o.Query)));
                    var items = Page(q.OrderBy(e => e.SerialNumber), o.Start, o.Limit, out var total);
                    return Ok(new { Status = 200, Message = "", Items = items.Select(e => EntityView(c, e)).ToList(), Total = total, o.Start, o.Limit });
                }
            });

            app.MapPost("/api/entity/setoptions/{id}", async (HttpContext c, string id) =>
            {
                if (Auth(s, c, null, out var token) is IResult r) return r;
                var options = (await Form(c))["options"].ToString();
                try { using (JsonDocument.Parse(options)) { } }
                catch (JsonException) { return Fail(400, "options must be JSON"); }
                lock (s.Lock)
                {
                    var e = seed.Entities.FirstOrDefault(x => x.Id == id);
                    if (e == null) return Fail(404, "No globe or card with id " + id);
                    // The factory may set any globe; the app only one bound to its device.
                    if (!token.Roles.Contains("factory") && !e.Devices.Contains(Device(c))) return Fail(403, "This device has not bound " + id);
                    e.Options = options;
                    return Ok(new { Status = 200, Message = "saved" });
                }
            });

            app.MapPost("/api/v3/locations", async (HttpContext c) =>
            {
                if (Auth(s, c, null, out _) is IResult r) return r;
                var o = await Body<LocationSearch>(c);
                if (o == null || string.IsNullOrEmpty(o.Planet)) return Fail(400, "JSON LocationSearchOptions with Planet expected");
                var lv = Levels(o.Level);
                DateTime? since = DateTimeOffset.TryParse(o.LastUpdate, out var dto) && dto.Year > 1 ? dto.UtcDateTime : null;
                var ids = o.Id?.ToHashSet();
                var q = s.Locations.Where(l => l.Planet == o.Planet);
                if (ids != null) q = q.Where(l => ids.Contains(l.Id));
                else if (!string.IsNullOrWhiteSpace(o.Level)) q = q.Where(l => l.Level >= lv[0] && l.Level <= lv[1]);
                // Deleted locations (Status != 0) go only to updates, so the client drops its copy.
                q = since != null ? q.Where(l => l.UpdateTime.ToUniversalTime() > since) : q.Where(l => l.Status == 0);
                var items = Page(q.OrderBy(l => l.Level).ThenBy(l => l.Id), o.Start, o.Limit, out var total);
                var lang = Lang(c);
                return Ok(new { Status = 200, Message = "", Items = items.Select(l => LocationView(c, l, lang, o.IncludeDetails)).ToList(), Total = total, o.Start, o.Limit });
            });

            app.MapGet("/api/update/{platform}-{type}/{version}", (HttpContext c, string platform, string type, string version) =>
            {
                if (Auth(s, c, null, out _) is IResult r) return r;
                if (!int.TryParse(platform, out var pl) || !int.TryParse(type, out var ty) || !int.TryParse(version, out var v))
                    return Fail(400, "platform, type and version must be numbers");
                var p = seed.Packages.Where(x => x.Platform == pl && x.Type == ty && x.Version > v).OrderByDescending(x => x.Version).FirstOrDefault();
                if (p == null) return Fail(404, "No newer package");
                return Ok(new
                {
                    Status = 200, Message = "",
                    Item = new { p.Id, p.AppName, p.Version, p.UpdateTime, Url = $"{Base(c)}/api/lastbuild/{pl}-{ty}/", p.Type, p.Comment, p.Platform }
                });
            });

            // Opened in the browser by Application.OpenURL, so it carries no token.
            app.MapGet("/api/lastbuild/{platform}-{type}", (string platform, string type) =>
            {
                var p = seed.Packages.Where(x => x.Platform.ToString() == platform && x.Type.ToString() == type).OrderByDescending(x => x.Version).FirstOrDefault();
                if (p == null) return Fail(404, "No package for " + platform + "-" + type);
                var f = s.Files[$"packages/{p.AppName}-{p.Version}.apk"];
                return Results.File(f.Data, f.ContentType, $"{p.AppName}-{p.Version}.apk");
            });

            app.MapGet("/tag/{name}", (HttpContext c, string name) =>
            {
                var f = s.FindTag(name, out var path);
                if (f == null) return Fail(404, "No media tagged " + name);
                return Results.Json(new { hash = f.Hash, url = $"{Base(c)}/files/{path}", meta = f.Hash });
            });

            app.MapGet("/files/{**path}", (string path) =>
                s.Files.TryGetValue(path, out var f) ? Results.File(f.Data, f.ContentType) : Fail(404, "No file " + path));

            app.MapGet("/res/{lang}/marker/{name}.jpg", (string lang, string name) =>
                seed.Help.ContainsKey(lang.ToLowerInvariant()) && seed.MarkerImages.Contains(name) && s.Files.TryGetValue($"img/{name}.jpg", out var f)
                    ? Results.File(f.Data, "image/jpeg") : Fail(404, $"No marker image {lang}/{name}"));

            app.MapGet("/res/{lang}/video/{name}.mp4", (string lang, string name) =>
                seed.Help.ContainsKey(lang.ToLowerInvariant()) && s.Files.TryGetValue($"video/{name}.mp4", out var f)
                    ? Results.File(f.Data, f.ContentType) : Fail(404, $"No video {lang}/{name}"));

            app.MapGet("/help", (HttpContext c) =>
            {
                var q = c.Request.Query;
                var lang = q["lang"].ToString().ToLowerInvariant();
                var t = seed.Help.TryGetValue(lang, out var h) ? h : seed.Help["en"];
                var l = lang.StartsWith("zh") ? "zh" : "en";
                var product = seed.Products.FirstOrDefault(p => p.Key == q["product"]);
                var body = $"<h1>{t["title"]}</h1><p>{t["body"]}</p>";
                if (product != null) body += $"<h2>{product.Name?.In(l)}</h2><p>{product.Description?.In(l)}</p>";
                if (!string.IsNullOrEmpty(q["special"])) body += $"<h2>{System.Net.WebUtility.HtmlEncode(q["special"])}</h2>";
                body += $"<p><small>from {System.Net.WebUtility.HtmlEncode(q["from"])} · device {System.Net.WebUtility.HtmlEncode(q["device"])}</small></p>";
                return Results.Content($"<!DOCTYPE html><html lang=\"{System.Net.WebUtility.HtmlEncode(lang)}\"><head><meta charset=\"utf-8\"><title>{t["title"]}</title></head><body>{body}</body></html>", "text/html; charset=utf-8");
            });
        }
    }
}
