// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm (Unity engine). WWW sends a UnityWebRequest at
// once (GET, or POST of a form), so it reads `file://` URLs and plain paths from disk and http(s)
// over the network; as in Unity, bytes/text of a local file wait for the read to finish. WWWForm is
// urlencoded, or multipart/form-data once binary data is added.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;
        private Texture2D tex;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting => !request.isDone;
        public string url => request.url;
        public bool isDone => request.isDone;

        /// <summary>null when fine; "404 Not Found" for an HTTP error, else the request's error.</summary>
        public string error
        {
            get
            {
                string e = Finished() ? request.error : null;
                return e != null && request.isHttpError && e.StartsWith("HTTP/") ? e.Substring(e.IndexOf(' ') + 1) : e;
            }
        }

        /// <summary>
        /// Before the request is done (a remote one is not waited for), this stub gives null, while
        /// Unity's WWW gives an empty array and logs an error.
        /// </summary>
        public byte[] bytes => Finished() ? request.downloadHandler.data : null;
        public string text => Finished() ? request.downloadHandler.text : "";

        public Texture2D texture
        {
            get
            {
                if (tex == null && bytes != null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        private bool Finished()
        {
            if (!request.isDone && UnityWebRequest.LocalPath(request.url) != null)
            {
                request.Wait();
            }
            return request.isDone;
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }

    public class WWWForm
    {
        private readonly List<Tuple<string, byte[], string, string>> fields = new List<Tuple<string, byte[], string, string>>();
        private readonly string boundary = Guid.NewGuid().ToString("N");
        private bool multipart;

        public void AddField(string fieldName, string value)
        {
            fields.Add(Tuple.Create(fieldName, Encoding.UTF8.GetBytes(value ?? ""), (string)null, "text/plain; charset=\"utf-8\""));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            { "Content-Type", multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded" }
        };

        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                for (int i = 0; i < fields.Count; i++)
                {
                    var f = fields[i];
                    if (!multipart)
                    {
                        string pair = (i > 0 ? "&" : "") + WebUtility.UrlEncode(f.Item1) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(f.Item2));
                        Write(body, pair);
                        continue;
                    }
                    Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\""
                        + (f.Item3 != null ? "; filename=\"" + f.Item3 + "\"" : "") + "\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                    body.Write(f.Item2, 0, f.Item2.Length);
                    Write(body, "\r\n");
                }
                if (multipart)
                {
                    Write(body, "--" + boundary + "--\r\n");
                }
                return body.ToArray();
            }
        }

        private static void Write(Stream s, string text)
        {
            var b = Encoding.UTF8.GetBytes(text);
            s.Write(b, 0, b.Length);
        }
    }
}
