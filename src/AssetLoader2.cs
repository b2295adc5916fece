/*
 * Downloads and holds the assets behind one named entry. There are three kinds: a zipped marker
 * unpacked to a local folder, an asset bundle fetched through Unity's cache, or objects passed in
 * directly. For bundles, Check first reads a JSON reply from tagUrl to get the bundle URL and
 * hash, and the download waits for that before requesting the bundle by hash. Download either
 * loads every asset at once or, for preload loaders, only fills the cache so LoadAssets can load
 * later. AssetLoaderCache keeps one list of loaders looked up by name, and AssetLoaderFactory
 * builds loaders, reusing cached ones for the bundle and direct kinds.
 */
using Newtonsoft.Json;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Serialization;

public class AssetLoader2
{
    /// <summary>
    /// Marker downloads a zip, AssetBundle downloads a bundle by hash, and Default only wraps
    /// objects given to the constructor and never downloads.
    /// </summary>
    public enum LoaderTypeEnum
    {
        Marker,
        AssetBundle,
        Default
    }

    private string tagUrl;
    private string downloadUrl;
    /// <summary>
    /// Bundle version hash, parsed with Hash128.Parse before download; it stays null until Check
    /// succeeds unless it was passed in.
    /// </summary>
    private string hash;
    private bool shouldInstance;

    private bool markerUnzipSucceed;
    private bool isAssetLoaded;
    private AssetBundle assetBundle;

    /// <summary>
    /// Set when the bundle request has no asset bundle download handler; it counts as a download
    /// error.
    /// </summary>
    private bool unknowError;

    private UnityWebRequest checkRequest;
    private UnityWebRequest downloadRequest;

    /// <summary>
    /// Guard flags that keep Check and Download from running twice at once for the same loader.
    /// </summary>
    private bool onCheck;
    private bool onDownload;

    public AssetLoader2(string name,
        string tagUrl,
        LoaderTypeEnum type,
        string downloadUrl = null,
        string hash = null,
        UnityEngine.Object[] assets = null,
        bool shouldInstance = false,
        bool preload = false
        )
    {
        LoaderType = type;
        Name = name;
        this.tagUrl = tagUrl;
        this.downloadUrl = downloadUrl;
        this.hash = hash;
        this.shouldInstance = shouldInstance;
        IsPreLoad = preload;

        Assets = assets;
    }

    public string Name
    {
        get;
        private set;
    }

    public LoaderTypeEnum LoaderType
    {
        get;
        private set;
    }

    public UnityEngine.Object[] Assets
    {
        get;
        private set;
    }

    public bool IsCheckError
    {
        get
        {
            return checkRequest != null &&
                  (checkRequest.isHttpError || checkRequest.isNetworkError);
        }
    }

    public bool IsCheckDone
    {
        get
        {
            return ReadyForDownload;
        }
    }

    /// <summary>
    /// Marker loaders need no check, and bundle loaders are ready once a hash is known, from Check
    /// or from the constructor. Default loaders never report ready.
    /// </summary>
    public bool ReadyForDownload
    {
        get
        {
            if (LoaderType == LoaderTypeEnum.Marker)
            {
                return true;
            }
            if(LoaderType == LoaderTypeEnum.AssetBundle && hash != null)
            {
                return true;
            }

            return false;
        }
    }

    public bool IsDownloadError
    {
        get
        {
            // && binds tighter than ||, so unknowError alone is enough. The other tests apply only
            // once a download request exists, and for markers they include an unzip that has not
            // succeeded.
            return unknowError ||
                    downloadRequest != null &&
                   (downloadRequest.isHttpError ||
                    downloadRequest.isNetworkError ||
                    LoaderType == LoaderTypeEnum.Marker && !markerUnzipSucceed);
        }
    }

    public bool IsDownloadDone
    {
        get;
        private set;
    }

    public bool IsDownloading
    {
        get;
        private set;
    }

    public bool IsPreLoad
    {
        get;
        set;
    }

    /// <summary>
    /// Bytes received so far, not the expected total; 0 before any request.
    /// </summary>
    public float Size
    {
        get
        {
            if(downloadRequest == null)
            {
                return 0f;
            }

            return downloadRequest.downloadedBytes;
        }
    }

    public float Progress
    {
        get
        {            
            if(downloadRequest == null)
            {
                return 0;
            }

            return downloadRequest.downloadProgress;
        }
    }

    /// <summary>
    /// Returns the loader to its unstarted state so Check and Download can run again; held objects
    /// are destroyed and the bundle is unloaded with its objects.
    /// </summary>
    public void Reset()
    {
        checkRequest = null;
        downloadRequest = null;
        IsDownloadDone = false;
        IsDownloading = false;
        onCheck = false;
        onDownload = false;
        markerUnzipSucceed = false;
        unknowError = false;
        resetAssets();
    }

    public IEnumerator Check()
    {
        if (onCheck)
        {
            yield break;
        }

        onCheck = true;
        checkRequest = UnityWebRequest.Get(tagUrl);
        // On a network or HTTP error the method stops after this, hash stays null, and
        // IsCheckError turns true for waiting code.
        yield return checkRequest.SendWebRequest();
        onCheck = false;

        if (checkRequest.isNetworkError || checkRequest.isHttpError)
        {
            yield break;
        }

        string data = checkRequest.downloadHandler.text;
        // The reply's url field becomes the bundle URL and its meta field the hash. Both are
        // stored in AssetBundleService so a later factory call can skip the check.
        FileResponse info = JsonConvert.DeserializeObject<FileResponse>(data);
        downloadUrl = info.url;
        hash = info.meta;
        AssetBundleService.Default.PushBundle(Name, downloadUrl, hash);
    }

    private IEnumerator downloadMarker()
    {
        // The marker zip comes straight from tagUrl and is streamed to disk; removeFileOnAbort
        // deletes a partial file if the request is aborted.
        downloadRequest = UnityWebRequest.Get(tagUrl);

        EntityService.Default.GenerateMarkerFolder(Name);
        string markerPath = EntityService.Default.MarkerZipPath(Name);
        DownloadHandlerFile handler = new DownloadHandlerFile(markerPath);
        handler.removeFileOnAbort = true;
        downloadRequest.downloadHandler = handler;

        UnityWebRequestAsyncOperation req = downloadRequest.SendWebRequest();
        // IsDownloading is raised only after the frame ends, so progress code reads 0 for the
        // first frame of the request.
        yield return new WaitForEndOfFrame();
        IsDownloading = true;

        yield return req;

        if (downloadRequest.isHttpError || downloadRequest.isNetworkError)
        {
            yield break;
        }

        //缓存群类型marker
        string folderPath = EntityService.Default.MarkerFolderPath(Name);
        string zipPath = markerPath;

        try
        {
            // Any exception while unzipping counts as failure, and the marker is then deleted so
            // no partial marker stays on disk.
            markerUnzipSucceed = Zip.UnZip(zipPath, folderPath);
        }
        catch (Exception)
        {
            markerUnzipSucceed = false;
        }

        if (!markerUnzipSucceed)
        {
            EntityService.Default.DeleteMarkerById(Name);
        }
    }

    private void resetAssets()
    {
        if(Assets == null)
        {
            return;
        }

        for(int i = 0; i < Assets.Length; i++)
        {
            UnityEngine.Object o = Assets[i];
            // Destroys each held object: the clones when shouldInstance was set, otherwise the
            // bundle's own assets.
            UnityEngine.Object.Destroy(o);
        }

        if(assetBundle != null)
        {
            assetBundle.Unload(true);
        }
    }

    /// <summary>
    /// Loads assets only for preload loaders, because non-preload loaders already load them inside
    /// Download.
    /// </summary>
    public IEnumerator LoadAssets()
    {
        if (!IsPreLoad)
        {
            yield break;
        }

        yield return downloadAssetBundle(true);
    }

    private IEnumerator downloadAssetBundle(bool loadAssets)
    {
        
        // Waits until a hash is known or the check failed; a loader created with both URL and hash
        // passes at once.
        yield return new WaitUntil(() => {
            return IsCheckDone || IsCheckError || downloadUrl != null && hash != null;//如果链接进来时，已经存了assetbundle的链接，就不用检查了
        });

        if (IsCheckError)
        {
            yield break;
        }

        var h = Hash128.Parse(hash);

        // When only filling the cache, a bundle already cached for this URL and hash needs no
        // request.
        if(!loadAssets && Caching.IsVersionCached(downloadUrl, h))
        {
            yield break;
        }

        //开始下载
        downloadRequest = UnityWebRequestAssetBundle.GetAssetBundle(downloadUrl, h);

        //请求，如果没下载，就开始下载
        UnityWebRequestAsyncOperation req = downloadRequest.SendWebRequest();

        yield return new WaitForEndOfFrame();
        IsDownloading = true;

        yield return req;

        // Requested by hash, so Unity serves the bundle from its cache when that version is stored
        // and downloads it otherwise.
        if (downloadRequest.isHttpError || downloadRequest.isNetworkError)
        {
            yield break;
        }

        if (loadAssets)
        {
            yield return LoadAssetsFromBundle();
        }
        else
        {
            var handler = downloadRequest.downloadHandler as DownloadHandlerAssetBundle;
            if (handler == null)
            {
                unknowError = true;
                yield break;
            }

            // Preload path: the bundle was only needed in the cache, so it is unloaded right away,
            // and LoadAssets requests it again later.
            handler.assetBundle.Unload(true);
        }
    }

    private IEnumerator LoadAssetsFromBundle()
    {
        var handler = downloadRequest.downloadHandler as DownloadHandlerAssetBundle;
        if (handler == null)
        {
            unknowError = true;
            yield break;
        }

        //得到assetbundle
        assetBundle = handler.assetBundle;
        //创建异步加载其中资源的请求
        AssetBundleRequest loadReq = assetBundle.LoadAllAssetsAsync();
        //等待异步请求结束
        yield return loadReq;

        isAssetLoaded = true;
        //把从AssetBundle中加载的资源，存在Assets中
        UnityEngine.Object[] all = loadReq.allAssets;

        // With shouldInstance each asset is cloned and the clone hidden, and Assets holds the
        // clones; otherwise Assets holds the bundle's assets themselves.
        if (shouldInstance)
        {
            Assets = new UnityEngine.Object[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(all[i]) as GameObject;
                go.SetActive(false);
                Assets[i] = go;
            }
        }
        else
        {
            Assets = all;
        }
    }

    public IEnumerator Download()
    {
        // Returns at once if a download is running or has finished; call Reset to download again.
        if (onDownload || IsDownloadDone)
        {
            yield break;
        }

        IsDownloading = false;
        IsDownloadDone = false;
        onDownload = true;
        // Default loaders skip both branches and are marked done at once.
        if (LoaderType == LoaderTypeEnum.Marker)
        {
            yield return downloadMarker();
        }
        else if (LoaderType == LoaderTypeEnum.AssetBundle)
        {
            // Preload loaders only cache the bundle here; the others also load all assets.
            yield return downloadAssetBundle(!IsPreLoad);
        }
        onDownload = false;

        // Done means finished, not succeeded; callers read IsDownloadError to tell the two apart.
        IsDownloadDone = true;
        IsDownloading = false;
    }
}

/// <summary>
/// Registry of loaders shared across the app, created on first use; lookups compare Name and return
/// the first match.
/// </summary>
public class AssetLoaderCache
{
    private static AssetLoaderCache _instance;
    private List<AssetLoader2> loaderList = new List<AssetLoader2>();

    private AssetLoaderCache() { }

    private static AssetLoaderCache Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new AssetLoaderCache();
            }
            return _instance;
        }
    }

    public static bool Exists(string name)
    {
        return Instance.loaderList.Exists(i => i.Name == name);
    }

    public static bool TryGet(string name, out AssetLoader2 assetLoader)
    {
        assetLoader = Instance.loaderList.Find(i => i.Name == name);
        return assetLoader != null;
    }

    public static void Add(AssetLoader2 assetLoader)
    {
        // Adds without a duplicate check; the factory calls TryGet before adding.
        Instance.loaderList.Add(assetLoader);
    }

}

public class AssetLoaderFactory
{
    private AssetLoaderFactory() { }

    /// <summary>
    /// Marker loaders are created fresh on each call and are not cached.
    /// </summary>
    public static AssetLoader2 GetMarkerLoader(string id, string url)
    {
        AssetLoader2 item = new AssetLoader2(id,
            url, AssetLoader2.LoaderTypeEnum.Marker);

        return item;
    }

    public static AssetLoader2 GetAssetBundleLoader(
        string name, 
        string url,
        bool shouldInstance = false,
        bool preload = false)
    {
        //如果缓存里有，直接返回
        AssetLoader2 item;
        // A cached loader is returned as it is, so the url, shouldInstance and preload passed here
        // are ignored for it.
        if (AssetLoaderCache.TryGet(name, out item))
        {
            return item;
        }

        AssetBundleService.BundleInfo info;
        //如果在本地存储的assetbundle中存在，就直接用
        if (AssetBundleService.Default.TryGet(name, out info))
        {
            // A stored URL and hash let this loader start downloading without waiting for Check.
            item = new AssetLoader2(name, url, 
                AssetLoader2.LoaderTypeEnum.AssetBundle, info.Url, info.Hash, null, shouldInstance, preload);
        }
        else
        {
            item = new AssetLoader2(name, url,
                AssetLoader2.LoaderTypeEnum.AssetBundle, null, null, null, shouldInstance, preload);
        }

        //缓存
        AssetLoaderCache.Add(item);

        return item;
    }

    public static AssetLoader2 GetDefaultAssetLoader(string name, UnityEngine.Object[] assets, bool shouldInstance = false)
    {
        //如果缓存里有，直接返回
        AssetLoader2 item;
        if (AssetLoaderCache.TryGet(name, out item))
        {
            return item;
        }

        //隐藏所有对象
        for (int i = 0; assets != null && i < assets.Length; i++)
        {
            var o = assets[i];
            GameObject go = o as GameObject;
            // Given GameObjects are deactivated before being wrapped; other object types are left
            // as they are.
            if (go != null)
            {
                go.SetActive(false);
            }
        }

        item = new AssetLoader2(name, null,
            AssetLoader2.LoaderTypeEnum.Default, null, null, assets, shouldInstance);

        //缓存
        AssetLoaderCache.Add(item);

        return item;
    }
}
