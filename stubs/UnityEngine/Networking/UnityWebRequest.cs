// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation and
// UnityWebRequestAssetBundle (Unity engine). A sent request runs for real on a background task:
// http(s) through one shared HttpClient, `file://` URLs and plain paths from disk, an asset bundle
// whose url+hash is in Caching from the cache. The frame loop polls isDone; every result is written
// before the volatile `done` flag is raised, so the main thread reads a finished request safely.
// HTTP errors read "HTTP/1.1 404 Not Found" (the standard phrase, as Unity); network errors carry
// the exception's message ("Request timeout" / "Request aborted" for a timeout / Abort()).
// CRCs are not checked. Engine.Reset aborts the requests still running.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private static readonly HashSet<UnityWebRequest> running = new HashSet<UnityWebRequest>();

        private readonly Dictionary<string, string> requestHeaders =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> responseHeaders;
        private CancellationTokenSource cancel;
        private Task task;
        private UnityWebRequestAsyncOperation operation;
        private volatile bool done, aborted, sentBody;
        private long code, received, expected = -1;
        private string errorText;
        private bool networkError;

        static UnityWebRequest()
        {
            Engine.Resetting += () =>
            {
                UnityWebRequest[] all;
                lock (running)
                {
                    all = new UnityWebRequest[running.Count];
                    running.CopyTo(all);
                }
                foreach (var r in all)
                {
                    r.Abort();
                }
            };
        }

        public UnityWebRequest() : this(null, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone => done;
        public bool isNetworkError => done && networkError;
        public bool isHttpError => done && !networkError && responseCode >= 400;
        public string error => done ? errorText : null;
        public long responseCode => Interlocked.Read(ref code);
        public ulong downloadedBytes => (ulong)Interlocked.Read(ref received);

        public float downloadProgress
        {
            get
            {
                if (done)
                {
                    return 1f;
                }
                long total = Interlocked.Read(ref expected);
                return total > 0 ? Math.Min(1f, (float)Interlocked.Read(ref received) / total) : 0f;
            }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        /// <summary>As Unity: the string is URL-escaped and sent as a urlencoded body.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var body = string.IsNullOrEmpty(postData) ? null : Uri.EscapeDataString(postData);
            return Form(uri, body == null ? null : System.Text.Encoding.UTF8.GetBytes(body),
                "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return Form(uri, formData.data, formData.headers["Content-Type"]);
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var kv in formFields)
            {
                form.AddField(kv.Key, kv.Value);
            }
            return Post(uri, form);
        }

        private static UnityWebRequest Form(string uri, byte[] body, string contentType)
        {
            var upload = body == null || body.Length == 0 ? null : new UploadHandlerRaw(body) { contentType = contentType };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            }
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; cannot modify headers");
            }
            requestHeaders[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; it cannot be sent again");
            }
            operation = new UnityWebRequestAsyncOperation(this);
            cancel = new CancellationTokenSource();
            if (timeout > 0)
            {
                cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            lock (running)
            {
                running.Add(this);
            }
            var handler = downloadHandler;
            var upload = uploadHandler?.data;
            var headers = new Dictionary<string, string>(requestHeaders, StringComparer.OrdinalIgnoreCase);
            if (upload != null && !headers.ContainsKey("Content-Type"))
            {
                headers["Content-Type"] = uploadHandler.contentType ?? "application/octet-stream";
            }
            task = Task.Run(() => Run(url, method ?? kHttpVerbGET, headers, upload, handler, cancel.Token));
            Engine.FrameStarting += operation.Poll;
            return operation;
        }

        private async Task Run(string target, string verb, Dictionary<string, string> headers, byte[] upload,
            DownloadHandler handler, CancellationToken token)
        {
            try
            {
                string path = LocalPath(target) ?? (handler as DownloadHandlerAssetBundle)?.CachedPath();
                if (path != null)
                {
                    byte[] body = await File.ReadAllBytesAsync(path, token);
                    sentBody = true;
                    responseHeaders = new Dictionary<string, string> { { "Content-Length", body.Length.ToString() } };
                    Interlocked.Exchange(ref code, 200);
                    Receive(handler, body.Length, body, body.Length);
                }
                else
                {
                    using (var msg = new HttpRequestMessage(new HttpMethod(verb), target))
                    {
                        if (upload != null)
                        {
                            msg.Content = new ByteArrayContent(upload);
                        }
                        foreach (var kv in headers)
                        {
                            if (!msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && msg.Content != null)
                            {
                                msg.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                            }
                        }
                        using (var resp = await client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, token))
                        {
                            sentBody = true;
                            var h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            foreach (var kv in resp.Headers)
                            {
                                h[kv.Key] = string.Join(", ", kv.Value);
                            }
                            foreach (var kv in resp.Content.Headers)
                            {
                                h[kv.Key] = string.Join(", ", kv.Value);
                            }
                            responseHeaders = h;
                            int status = (int)resp.StatusCode;
                            Interlocked.Exchange(ref code, status);
                            if (status >= 400)
                            {
                                errorText = "HTTP/1.1 " + status + " " + (new HttpResponseMessage(resp.StatusCode).ReasonPhrase ?? resp.ReasonPhrase);
                            }
                            long length = resp.Content.Headers.ContentLength ?? -1;
                            using (var stream = await resp.Content.ReadAsStreamAsync(token))
                            {
                                var buffer = new byte[81920];
                                Receive(handler, length, null, 0);
                                int n;
                                while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                                {
                                    Receive(handler, -2, buffer, n);
                                }
                            }
                        }
                    }
                }
                handler?.Complete(responseCode >= 200 && responseCode < 300, path == null);
            }
            catch (Exception e)
            {
                networkError = true;
                errorText = aborted ? "Request aborted" : e is OperationCanceledException ? "Request timeout" : e.Message;
                handler?.Fail(aborted);
            }
            lock (running)
            {
                running.Remove(this);
            }
            done = true;
        }

        /// <summary>length -1: unknown, -2: keep the known one; data null: only announce the length.</summary>
        private void Receive(DownloadHandler handler, long length, byte[] data, int count)
        {
            if (length != -2)
            {
                Interlocked.Exchange(ref expected, length);
                handler?.Begin(length);
            }
            if (data != null)
            {
                handler?.Receive(data, count);
                Interlocked.Add(ref received, count);
            }
        }

        /// <summary>The file a `file://` URL or a plain path names; null for a network URL.</summary>
        internal static string LocalPath(string target)
        {
            if (string.IsNullOrEmpty(target))
            {
                return null;
            }
            Uri uri;
            if (target.StartsWith("file:", StringComparison.OrdinalIgnoreCase) && Uri.TryCreate(target, UriKind.Absolute, out uri))
            {
                return uri.LocalPath;
            }
            if (target.StartsWith("/") || !Uri.TryCreate(target, UriKind.Absolute, out uri) || uri.Scheme.Length == 1)
            {
                return target;
            }
            return null;
        }

        /// <summary>Blocks until the request has finished (WWW's bytes/text wait so for local files).</summary>
        internal void Wait()
        {
            try
            {
                task?.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        public void Abort()
        {
            if (operation == null || done)
            {
                return;
            }
            aborted = true;
            cancel.Cancel();
            try
            {
                task.Wait(5000);
            }
            catch (AggregateException)
            {
            }
        }

        public void Dispose()
        {
            Abort();
            // Both handlers are always disposed in this stub, while Unity leaves them alone when
            // disposeDownloadHandlerOnDispose or disposeUploadHandlerOnDispose is false.
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }
        public override bool isDone => webRequest.isDone;

        internal void Poll()
        {
            if (isDone)
            {
                Engine.FrameStarting -= Poll;
                InvokeCompleted();
            }
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc = 0)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, hash, crc), null);
        }
    }
}
