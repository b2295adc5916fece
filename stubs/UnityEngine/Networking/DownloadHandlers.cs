// Stand-in for UnityEngine.Networking.DownloadHandler, DownloadHandlerBuffer, DownloadHandlerFile,
// DownloadHandlerTexture, DownloadHandlerAssetBundle, UploadHandler and UploadHandlerRaw (Unity
// engine). The request's background task feeds the body in (Begin/Receive/Complete/Fail); buffered
// handlers keep it in memory, DownloadHandlerFile streams it to its path. Engine objects (Texture2D,
// AssetBundle) are made on first read, on the main thread; a bundle's zip is checked on the
// background task and a finished bundle download is stored in Caching when it has a hash.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        private readonly object sync = new object();
        private MemoryStream buffer;
        private byte[] bytes;
        private volatile bool complete;

        public bool isDone => complete;
        public byte[] data => GetData();
        public string text => GetText();

        protected virtual byte[] GetData()
        {
            lock (sync)
            {
                if (bytes == null && buffer != null)
                {
                    bytes = buffer.ToArray();
                }
                return bytes;
            }
        }

        protected virtual string GetText()
        {
            var d = GetData();
            if (d == null)
            {
                return "";
            }
            int bom = d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(d, bom, d.Length - bom);
        }

        internal virtual void Begin(long length)
        {
            lock (sync)
            {
                buffer = buffer ?? new MemoryStream(length > 0 && length < int.MaxValue ? (int)length : 0);
            }
        }

        internal virtual void Receive(byte[] chunk, int count)
        {
            lock (sync)
            {
                buffer.Write(chunk, 0, count);
                bytes = null;
            }
        }

        /// <summary>ok: a 2xx (or local) body; fromNetwork: it came over HTTP.</summary>
        internal virtual void Complete(bool ok, bool fromNetwork)
        {
            complete = true;
        }

        internal virtual void Fail(bool aborted)
        {
            complete = true;
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        private FileStream file;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        public bool removeFileOnAbort { get; set; }

        protected override byte[] GetData()
        {
            throw new NotSupportedException("Raw data access is not supported");
        }

        protected override string GetText()
        {
            throw new NotSupportedException("String access is not supported");
        }

        internal override void Begin(long length)
        {
            if (file == null)
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                file = new FileStream(path, FileMode.Create, FileAccess.Write);
            }
        }

        internal override void Receive(byte[] chunk, int count)
        {
            file.Write(chunk, 0, count);
        }

        internal override void Complete(bool ok, bool fromNetwork)
        {
            Close();
            base.Complete(ok, fromNetwork);
        }

        internal override void Fail(bool aborted)
        {
            Close();
            // The file is removed only when Abort() ended the request, whereas Unity's
            // removeFileOnAbort also removes it when the download fails with an error.
            if (aborted && removeFileOnAbort && File.Exists(path))
            {
                File.Delete(path);
            }
            base.Fail(aborted);
        }

        private void Close()
        {
            file?.Dispose();
            file = null;
        }

        public override void Dispose()
        {
            Close();
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D tex;

        public DownloadHandlerTexture()
        {
        }

        /// <summary>
        /// The readable argument is ignored in this stub; in Unity, false makes a texture whose
        /// pixel data scripts cannot read back.
        /// </summary>
        public DownloadHandlerTexture(bool readable)
        {
        }

        /// <summary>The body decoded into a Texture2D (null while running or when it is no image).</summary>
        public Texture2D texture
        {
            get
            {
                if (tex == null && isDone && data != null)
                {
                    var t = new Texture2D(2, 2);
                    if (t.LoadImage(data))
                    {
                        tex = t;
                    }
                }
                return tex;
            }
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private readonly string url;
        private readonly Hash128 hash;
        private List<KeyValuePair<string, byte[]>> entries;
        private AssetBundle bundle;

        /// <summary>
        /// The crc is dropped in this stub, while Unity compares a nonzero crc with the downloaded
        /// bundle and fails the load on a mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc)
        {
            this.url = url;
            this.hash = hash;
        }

        /// <summary>Made once, on first read; null until a good bundle has arrived.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if ((object)bundle == null && isDone && entries != null)
                {
                    bundle = new AssetBundle(entries);
                }
                return bundle;
            }
        }

        protected override byte[] GetData()
        {
            throw new NotSupportedException("Raw data access is not supported for asset bundles");
        }

        protected override string GetText()
        {
            throw new NotSupportedException("String access is not supported for asset bundles");
        }

        internal string CachedPath()
        {
            return Caching.IsVersionCached(url, hash) ? Caching.FileFor(url, hash) : null;
        }

        internal override void Complete(bool ok, bool fromNetwork)
        {
            if (ok)
            {
                byte[] body = base.GetData() ?? new byte[0];
                entries = AssetBundle.ReadEntries(body, url);
                if (fromNetwork && hash.isValid)
                {
                    string file = Caching.FileFor(url, hash);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, body);
                }
            }
            base.Complete(ok, fromNetwork);
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
