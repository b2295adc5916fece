/*
 * Downloads and caches a selected planet entity's assets: a material, two sprites, a bundle of
 * scene prefabs and a marker file. SetCurrentEntity uses the cache, the built-in default names and
 * whether a marker already exists to decide which parts still need fetching. It then either
 * finishes at once, runs downloadMarkerOnly, or runs prepareLoad, where the media host supplies
 * each bundle's url and hash before startDownload fetches, loads and caches everything. The
 * UnityWebRequest fields are shared by these coroutines, the progress properties and Stop, and
 * each is cleared once its content has been consumed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

/// <summary>
/// Component whose static Default instance drives asset loading; results and failures are reported
/// only through the four events below, which are invoked without null checks, so subscribers must
/// be attached before loading starts.
/// </summary>
public class AssetsLoadManager : MonoBehaviour
{
    public delegate void OnBeginDownload();

    public delegate void OnEndDownload();

    public delegate void OnFailed(Exception e);

    public delegate void OnLoadFinish();

    /// <summary>
    /// Asset names that resolve to the built-in material and sprites below instead of being
    /// downloaded; matched by exact string equality in SetCurrentEntity.
    /// </summary>
    public string[] defaultAssetsNames;
    public Material planetMaterialDefault;
    public Sprite planetAvatarDefault;
    public Sprite planetVirtualAvatarDefault;

    /// <summary>
    /// Scene bundle names that resolve to the scene objects in sceneComponetDefault; those objects
    /// are reused and only shown or hidden, never destroyed.
    /// </summary>
    public string[] defaultSceneComponetNames;
    public GameObject[] sceneComponetDefault;

    /// <summary>
    /// Appended to every check URL, so bundle lookups on the media host are keyed by this value as
    /// well as by file and platform.
    /// </summary>
    public const int ResourceEngineVersion = 20180105;
    /// <summary>
    /// Seconds applied to every request's timeout.
    /// </summary>
    private const int WebRequestTimeout = 30;

    /// <summary>
    /// Assets of the planet being shown; replaced by a cache copy on a cache hit and filled in
    /// piece by piece during a download.
    /// </summary>
    public AssetsStruct CurrentAssets;

    /// <summary>
    /// Each request field is non-null from creation until its data has been loaded or Stop clears
    /// it; the size and progress properties read zero while it is null.
    /// </summary>
    public UnityWebRequest materialRequest;
    public UnityWebRequest avatarRequest;
    public UnityWebRequest virtualAvatarRequest;
    public UnityWebRequest markerRequest;
    public UnityWebRequest sceneComponentRequest;

    /// <summary>
    /// Handle of the load coroutine last started by SetCurrentEntity; non-null means Stop has work
    /// to cancel.
    /// </summary>
    private Coroutine currentDownloadTask;
    /// <summary>
    /// Per PlanetKey copies of finished AssetsStruct values; an entry is written only after all
    /// needed parts were ready or loaded.
    /// </summary>
    private readonly Dictionary<string, AssetsStruct> assetsDict = new Dictionary<string, AssetsStruct>();

    private PlanetEntity currentPlanet;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static AssetsLoadManager Default;

    public event OnBeginDownload onBeginDownload;

    public event OnEndDownload onEndDownload;

    public event OnLoadFinish onLoadFinish;

    public event OnFailed onFailed;


    /// <summary>
    /// Sizes are the bytes received so far, not the expected totals, so they grow during a
    /// download.
    /// </summary>
    public ulong MaterialSize => (ulong) (materialRequest != null ? materialRequest.downloadedBytes : 0);
    public ulong AvatarSize => (ulong) (avatarRequest != null ? avatarRequest.downloadedBytes : 0);
    public ulong VirtualAvatarSize => (ulong) (virtualAvatarRequest != null ? virtualAvatarRequest.downloadedBytes : 0);
    public ulong MarkerSize => (ulong) (markerRequest != null ? markerRequest.downloadedBytes : 0);
    public ulong SceneComponentSize => (ulong) (sceneComponentRequest != null ? sceneComponentRequest.downloadedBytes : 0);

    public float MaterialProgress => materialRequest != null ? materialRequest.downloadProgress : 0;
    public float AvatarProgress => avatarRequest != null ? avatarRequest.downloadProgress : 0;
    public float VirtualAvatarProgress => virtualAvatarRequest != null ? virtualAvatarRequest.downloadProgress : 0;
    public float MarkerProgress => markerRequest != null ? markerRequest.downloadProgress : 0;
    public float SceneComponentProgress => sceneComponentRequest != null ? sceneComponentRequest.downloadProgress : 0;

    /// <summary>
    /// Sum of bytes received across all five requests; zero until any request has received data.
    /// </summary>
    public ulong DataSize =>
        MaterialSize + AvatarSize + VirtualAvatarSize + MarkerSize + SceneComponentSize;

    /// <summary>
    /// Progress weighted by each request's received bytes. Example: material 200 bytes at 0.5 and
    /// avatar 800 bytes at 1.0 give (100 + 800) * 100 / 1000 = 90.
    /// </summary>
    public int Percent
    {
        get
        {
            // Guards the division below when nothing has been received yet.
            if (DataSize == 0) return 0;
            var materialTotal = MaterialProgress * MaterialSize;
            var avatarTotal = AvatarProgress * AvatarSize;
            var virtualAvatarTotal = VirtualAvatarProgress * VirtualAvatarSize;
            var markerTotal = MarkerProgress * MarkerSize;
            var scenmComponetTotal = SceneComponentProgress * SceneComponentSize;
            var p = Mathf.RoundToInt((materialTotal + avatarTotal + virtualAvatarTotal + markerTotal +
                                      scenmComponetTotal) * 100 / DataSize);
            return p;
        }
    }

    /// <summary>
    /// CurrentAssets must exist before the default helpers write into it, hence this order.
    /// </summary>
    private void Awake()
    {
        Default = this;
        CurrentAssets = new AssetsStruct();
        UseDefaultTexture();
        UseDefaultSceneComponent();
        // Every failure reported through onFailed also clears the tracked task and request fields.
        onFailed += failClear;
    }

    private void failClear(Exception e)
    {
        currentDownloadTask = null;
        materialRequest = null;
        avatarRequest = null;
        virtualAvatarRequest = null;
        markerRequest = null;
    }

    /// <summary>
    /// Returns null when the key has no cached entry.
    /// </summary>
    public AssetsStruct GetPlanetAssets(string planetkey)
    {
        AssetsStruct result = null;
        assetsDict.TryGetValue(planetkey, out result);
        return result;
    }

    /// <summary>
    /// 设置当前加载的星球, 设置后将开始加载
    /// 当前正在加载的任务将会被中断
    /// </summary>
    /// <param name="planet"></param>
    public void SetCurrentEntity(PlanetEntity planet)
    {
        // Loading is stopped when the location key changes or a download task is still tracked;
        // setting the same key again then restarts the load. Stop also clears currentPlanet, so it
        // is set again on the next line.
        if (currentPlanet != null && (currentPlanet.PlanetKey != planet.PlanetKey || currentDownloadTask != null)) Stop();
        currentPlanet = planet;

        // The display data decides which texture asset and which scene bundle this planet uses.
        var arData = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
        var assetsName = arData.assets;
        var scene_bundle = arData.scene_bundle;

        // The previous planet's scene objects are removed before the names are switched over.
        CurrentAssets.DestorySceneComponent();
        CurrentAssets.textureAssetsName = assetsName;
        CurrentAssets.sceneComponentAssetsName = scene_bundle;

        AssetsStruct cacheAssets = null;
        // Cache hit: a copy of the cached assets becomes current and its scene objects are shown
        // again.
        var cahchStatus = assetsDict.TryGetValue(currentPlanet.PlanetKey, out cacheAssets);
        if (cahchStatus)
        {
            CurrentAssets = cacheAssets.Copy();
            CurrentAssets.ReActive();
            // With assets cached and the marker already present there is nothing to download.
            if (EntityService.Default.HasMarker(planet))
            {
                onLoadFinish();
                return;
            }
        }

        // Each AssetsStatus flag starts true, meaning that part still has to be downloaded.
        var status = new AssetsStatus();
        if (cahchStatus)
        {
            // Cache hit without a marker: only the marker flag stays true below, so this path
            // always ends in downloadMarkerOnly.
            status.textureAndMaterial = false;
            status.sceneComponent = false;
        }
        else
        {
            // No cache entry: a name found in the default lists uses the built-in assets, and its
            // download is skipped.
            for (var i = 0; i < defaultAssetsNames.Length; i++)
            {
                var name = defaultAssetsNames[i];
                if (assetsName == name)
                {
                    UseDefaultTexture();
                    status.textureAndMaterial = false;
                    break;
                }
            }

            for (var i = 0; i < defaultSceneComponetNames.Length; i++)
            {
                var name = defaultSceneComponetNames[i];
                if (scene_bundle == name)
                {
                    UseDefaultSceneComponent();
                    status.sceneComponent = false;
                    break;
                }
            }
        }

        // The marker is needed only when EntityService has none for this planet.
        status.marker = !EntityService.Default.HasMarker(planet);
        // Everything is covered by defaults or cache and the marker exists, so the current assets
        // are cached and the load finishes synchronously.
        if (!status.AllOr)
        {
            assetsDict[currentPlanet.PlanetKey] = CurrentAssets.Copy();
            onLoadFinish();
            return;
        }

        // Only the marker is missing, so the check and bundle steps of prepareLoad are skipped.
        if (status.MarkerOnly)
        {
            currentDownloadTask = StartCoroutine(downloadMarkerOnly());
            return;
        }

        // Otherwise the checks and downloads run in a coroutine; finish or failure is reported
        // later through the events.
        currentDownloadTask = StartCoroutine(prepareLoad(status));
    }

    /// <summary>
    /// Stop当前正在进行的载入任务
    /// </summary>
    public void Stop()
    {
        // StopAllCoroutines stops every coroutine on this component, including nested ones started
        // by yield, not just the tracked task.
        if (currentDownloadTask != null)
        {
            StopAllCoroutines();
            currentDownloadTask = null;
        }

        if (materialRequest != null)
        {
            // Each bundle request unloads its bundle with true, so objects already loaded from it
            // are unloaded as well, then aborts and disposes the request.
            var assetBundle = (materialRequest.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
            if (assetBundle != null) assetBundle.Unload(true);
            materialRequest.Abort();
            materialRequest.Dispose();
            materialRequest = null;
        }

        if (avatarRequest != null)
        {
            var assetBundle = (avatarRequest.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
            if (assetBundle != null) assetBundle.Unload(true);
            avatarRequest.Abort();
            avatarRequest.Dispose();
            avatarRequest = null;
        }

        if (virtualAvatarRequest != null)
        {
            var assetBundle = (virtualAvatarRequest.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
            if (assetBundle != null) assetBundle.Unload(true);
            virtualAvatarRequest.Abort();
            virtualAvatarRequest.Dispose();
            virtualAvatarRequest = null;
        }

        // The marker request carries raw bytes, so there is no bundle to unload.
        if (markerRequest != null)
        {
            markerRequest.Abort();
            markerRequest.Dispose();
            markerRequest = null;
        }

        if (sceneComponentRequest != null)
        {
            var assetBundle = (sceneComponentRequest.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
            if (assetBundle != null) assetBundle.Unload(true);
            sceneComponentRequest.Abort();
            sceneComponentRequest.Dispose();
            sceneComponentRequest = null;
        }

        // Scene objects are removed and currentPlanet is cleared, so loading starts from nothing
        // on the next SetCurrentEntity.
        if (CurrentAssets != null) CurrentAssets.DestorySceneComponent();
        currentPlanet = null;
    }

    /// <summary>
    /// Points the current texture assets at the built-in material and sprites.
    /// </summary>
    private void UseDefaultTexture()
    {
        CurrentAssets.material = planetMaterialDefault;
        CurrentAssets.avatar = planetAvatarDefault;
        CurrentAssets.virtualAvatar = planetVirtualAvatarDefault;
    }

    /// <summary>
    /// Marks the current scene objects as defaults so that DestorySceneComponent later hides them
    /// rather than destroying them.
    /// </summary>
    private void UseDefaultSceneComponent()
    {
        CurrentAssets.SetupSceneComponentDefault(sceneComponetDefault);
    }

    /// <summary>
    /// Builds the check URL as host/tag/file_platform_version. For example, file f with platform
    /// name p gives {MediaHost}/tag/f_p_20180105.
    /// </summary>
    private UnityWebRequest createCheckRequest(string filename)
    {
        var host = Settings.Default.MediaHost + "/tag";
        var url = string.Format("{0}/{1}_{2}_{3}", host, filename, AssetBundleService.PlatformName,
            ResourceEngineVersion);
        var req = UnityWebRequest.Get(url);
        req.timeout = WebRequestTimeout;
        return req;
    }

    private UnityWebRequest createCheckRequestMaterial(string asset)
    {
        var filename = AssetBundleService.FileName<Material>(asset);
        var req = createCheckRequest(filename);
        req.timeout = WebRequestTimeout;
        return req;
    }

    private UnityWebRequest createCheckRequestAvatar(string asset)
    {
        // The "avatar" suffix must match the name requested in loadAssetAvatar, since both refer
        // to the same asset.
        var filename = AssetBundleService.FileName<Sprite>(asset + "avatar");
        var req = createCheckRequest(filename);
        req.timeout = WebRequestTimeout;
        return req;
    }

    private UnityWebRequest createCheckRequestVirtualAvatar(string asset)
    {
        // The "virtualavatar" suffix must match the name requested in loadAssetVirtualAvatar.
        var filename = AssetBundleService.FileName<Sprite>(asset + "virtualavatar");
        var req = createCheckRequest(filename);
        req.timeout = WebRequestTimeout;
        return req;
    }

    /// <summary>
    /// Scene bundles are checked by their bundle name as is, without going through
    /// AssetBundleService.FileName.
    /// </summary>
    private UnityWebRequest createCheckSceneComponentRequest(string bundle)
    {
        var req = createCheckRequest(bundle);
        req.timeout = WebRequestTimeout;
        return req;
    }

    private Exception createExceptionOnCheck(UnityWebRequest req)
    {
        var msg = string.Format("Check AssetBundle Hash Failed: {0}| [url: {1}]", req.error, req.url);
        return new Exception(msg);
    }

    /// <summary>
    /// The check response body is JSON whose url and meta fields feed the bundle download request.
    /// </summary>
    private FileResponse getFileInfoFromRequest(UnityWebRequest req)
    {
        var content = req.downloadHandler.text;
        var fileInfo = JsonConvert.DeserializeObject<FileResponse>(content);
        return fileInfo;
    }

    private UnityWebRequest createAssetBundleDownloadRequest(FileResponse file)
    {
        // meta is parsed as the bundle hash, so Unity can reuse a cached bundle with the same
        // hash; a CRC of 0 skips the CRC check.
        var req = UnityWebRequestAssetBundle.GetAssetBundle(file.url, Hash128.Parse(file.meta), 0);
        req.timeout = WebRequestTimeout;
        return req;
    }

    private UnityWebRequest createMarkerDownloadRequest(string url)
    {
        var req = UnityWebRequest.Get(url);
        req.timeout = WebRequestTimeout;
        return req;
    }

    private Exception createExceptionOnDownload(UnityWebRequest req)
    {
        var msg = string.Format("Download Failed: {0}| [url: {1}]", req.error, req.url);
        return new Exception(msg);
    }


    private IEnumerator loadAssetMaterial()
    {
        // Does nothing when the material was not downloaded in this run.
        if (materialRequest == null) yield break;

        var handler = materialRequest.downloadHandler as DownloadHandlerAssetBundle;
        var bundle = handler.assetBundle;
        // The material is looked up in the bundle by the bare texture asset name.
        var loader = bundle.LoadAssetAsync<Material>(CurrentAssets.textureAssetsName);
        yield return loader;
        CurrentAssets.material = loader.asset as Material;
        // Unload(false) frees the bundle but keeps the loaded Material alive; clearing the field
        // keeps Stop from unloading this bundle again.
        bundle.Unload(false);
        materialRequest = null;
    }

    private IEnumerator loadAssetAvatar()
    {
        if (avatarRequest == null) yield break;

        var handler = avatarRequest.downloadHandler as DownloadHandlerAssetBundle;
        var bundle = handler.assetBundle;
        var loader = bundle.LoadAssetAsync<Sprite>(CurrentAssets.textureAssetsName + "avatar");
        yield return loader;
        CurrentAssets.avatar = loader.asset as Sprite;
        bundle.Unload(false);
        avatarRequest = null;
    }

    private IEnumerator loadAssetVirtualAvatar()
    {
        if (virtualAvatarRequest == null) yield break;

        var handler = virtualAvatarRequest.downloadHandler as DownloadHandlerAssetBundle;
        var bundle = handler.assetBundle;
        var loader = bundle.LoadAssetAsync<Sprite>(CurrentAssets.textureAssetsName + "virtualavatar");
        yield return loader;
        CurrentAssets.virtualAvatar = loader.asset as Sprite;
        bundle.Unload(false);
        virtualAvatarRequest = null;
    }

    private IEnumerator loadSceneComponent()
    {
        if (sceneComponentRequest == null) yield break;

        var handler = sceneComponentRequest.downloadHandler as DownloadHandlerAssetBundle;
        var bundle = handler.assetBundle;
        // All assets in the scene bundle are loaded and instantiated, one instance per asset.
        var loader = bundle.LoadAllAssetsAsync();
        yield return loader;
        var prefabs = loader.allAssets;
        // The instances become the current scene objects, replacing whatever array was set before.
        CurrentAssets.SetupSceneComponent(prefabs);
        bundle.Unload(false);
        sceneComponentRequest = null;
    }

    /// <summary>
    /// Hands the received bytes to EntityService for this planet and releases the request; written
    /// as a coroutine so it can be chained with yield.
    /// </summary>
    private IEnumerator writeMarkerToFile()
    {
        var data = markerRequest.downloadHandler.data;
        EntityService.Default.WriteMarkerToFile(currentPlanet, data);
        markerRequest = null;
        yield break;
    }

    /// <summary>
    /// 在其他资源已经下载完成，只下载marker的协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator downloadMarkerOnly()
    {
        // The marker is fetched directly from the planet's AttachmentUrl, with no check request
        // first.
        markerRequest = createMarkerDownloadRequest(currentPlanet.AttachmentUrl);

        onBeginDownload();
        yield return markerRequest.SendWebRequest();

        // On a network or HTTP error, onFailed runs, which clears the task and request fields, and
        // the coroutine ends without onLoadFinish.
        if (markerRequest.isNetworkError || markerRequest.isHttpError)
        {
            var exception = createExceptionOnDownload(markerRequest);
            onFailed(exception);
            yield break;
        }

        // This path does not write assetsDict.
        onEndDownload();
        yield return writeMarkerToFile();
        onLoadFinish();
    }

    /// <summary>
    ///准备
    /// 异步Request Checksum
    /// 异步准备下载任务
    /// </summary>
    private IEnumerator prepareLoad(AssetsStatus status)
    {
        // Names are read again from the display data for currentPlanet instead of being passed in.
        var arData = ArDisplayObjectService.GetDataByKey(currentPlanet.PlanetKey);
        var assetsName = arData.assets;
        var scene_bundle = arData.scene_bundle;

        if (status.textureAndMaterial)
        {
            var mreq = createCheckRequestMaterial(assetsName);
            var areq = createCheckRequestAvatar(assetsName);
            var vreq = createCheckRequestVirtualAvatar(assetsName);

            // The three check requests run one after another; each is sent only after the previous
            // one has finished.
            yield return mreq.SendWebRequest();
            yield return areq.SendWebRequest();
            yield return vreq.SendWebRequest();

            Exception exception = null;
            // When several checks fail, the last failing one in this order is the one reported.
            if (mreq.isNetworkError || mreq.isHttpError) exception = createExceptionOnCheck(mreq);
            if (areq.isNetworkError || areq.isHttpError) exception = createExceptionOnCheck(areq);
            if (vreq.isNetworkError || vreq.isHttpError) exception = createExceptionOnCheck(vreq);
            if (exception != null)
            {
                onFailed(exception);
                yield break;
            }

            var mfile = getFileInfoFromRequest(mreq);
            var afile = getFileInfoFromRequest(areq);
            var vfile = getFileInfoFromRequest(vreq);

            // The download requests are only created here; startDownload sends them, and the
            // progress properties can see them from this point on.
            materialRequest = createAssetBundleDownloadRequest(mfile);
            avatarRequest = createAssetBundleDownloadRequest(afile);
            virtualAvatarRequest = createAssetBundleDownloadRequest(vfile);
        }

        if (status.sceneComponent)
        {
            //订制场景组件
            var sreq = createCheckSceneComponentRequest(scene_bundle);
            // The scene bundle check is sent only after the texture checks have finished.
            yield return sreq.SendWebRequest();
            if (sreq.isNetworkError || sreq.isHttpError)
            {
                var exception = createExceptionOnCheck(sreq);
                onFailed(exception);
                yield break;
            }

            var sfile = getFileInfoFromRequest(sreq);
            sceneComponentRequest = createAssetBundleDownloadRequest(sfile);
        }

        // The marker request is created only when the marker is missing.
        if (status.marker) markerRequest = createMarkerDownloadRequest(currentPlanet.AttachmentUrl);
        onBeginDownload();
        // Runs the actual downloads inside this same coroutine, so Stop cancels both.
        yield return startDownload(status);
    }

    /// <summary>
    /// 实际发送Request
    /// </summary>
    /// <param name="status"></param>
    private IEnumerator startDownload(AssetsStatus status)
    {
        UnityWebRequestAsyncOperation msend = null;
        UnityWebRequestAsyncOperation asend = null;
        UnityWebRequestAsyncOperation vsend = null;
        if (status.textureAndMaterial)
        {
            // All required requests are sent before any is awaited, so they download in parallel.
            msend = materialRequest.SendWebRequest();
            asend = avatarRequest.SendWebRequest();
            vsend = virtualAvatarRequest.SendWebRequest();
        }

        UnityWebRequestAsyncOperation ssend = null;
        if (status.sceneComponent) ssend = sceneComponentRequest.SendWebRequest();

        UnityWebRequestAsyncOperation markerSend =null;
        if (status.marker) markerSend = markerRequest.SendWebRequest();

        // The sequential waits end only after the slowest request has finished.
        if (status.textureAndMaterial)
        {
            yield return msend;
            yield return asend;
            yield return vsend;
        }

        if(status.sceneComponent) yield return ssend;
        if(status.marker) yield return markerSend;
        // When several downloads fail, the last failing one in the order material, avatar, virtual
        // avatar, scene, marker is reported.
        Exception exception = null;
        if (status.textureAndMaterial)
        {
            if (materialRequest.isNetworkError || materialRequest.isHttpError)
                exception = createExceptionOnDownload(materialRequest);

            if (avatarRequest.isNetworkError || avatarRequest.isHttpError)
                exception = createExceptionOnDownload(avatarRequest);

            if (virtualAvatarRequest.isNetworkError || virtualAvatarRequest.isHttpError)
                exception = createExceptionOnDownload(virtualAvatarRequest);
        }

        if (status.sceneComponent)
            if (sceneComponentRequest.isNetworkError || sceneComponentRequest.isHttpError)
                exception = createExceptionOnDownload(sceneComponentRequest);
        if (status.marker)
            if (markerRequest.isNetworkError || markerRequest.isHttpError) 
                exception = createExceptionOnDownload(markerRequest);
        if (exception != null)
        {
            onFailed(exception);
            yield break;
        }

        // Signals that the network part is done; the assets are loaded from the bundles after it.
        onEndDownload();

        // Loading runs one step after another, and each step clears its request field.
        if (status.textureAndMaterial)
        {
            yield return loadAssetMaterial();
            yield return loadAssetAvatar();
            yield return loadAssetVirtualAvatar();
        }

        if (status.sceneComponent) yield return loadSceneComponent();
        if (status.marker) yield return writeMarkerToFile();
        // The finished assets are cached under the planet key so later selections skip
        // downloading.
        assetsDict[currentPlanet.PlanetKey] = CurrentAssets.Copy();
        onLoadFinish();
    }

    /// <summary>
    /// 标记是否需要下载 
    /// </summary>
    private class AssetsStatus
    {
        /// <summary>
        /// A true flag means that part still needs downloading; all three default to true.
        /// </summary>
        public bool textureAndMaterial = true;
        public bool sceneComponent = true;
        public bool marker = true;

        public bool AllAnd => textureAndMaterial && sceneComponent && marker;
        /// <summary>
        /// True when at least one part needs downloading.
        /// </summary>
        public bool AllOr => textureAndMaterial || sceneComponent || marker;
        /// <summary>
        /// True when the marker is the only missing part.
        /// </summary>
        public bool MarkerOnly => marker && !sceneComponent && !textureAndMaterial;
    }

    /// <summary>
    /// 资产
    /// </summary>
    public class AssetsStruct
    {
        /// <summary>
        /// Name of the texture asset; the avatar and virtual avatar assets use it with a suffix
        /// added.
        /// </summary>
        public string textureAssetsName { get; set; }

        public Material material { get; set; }

        public Sprite avatar { get; set; }

        public Sprite virtualAvatar { get; set; }

        public string sceneComponentAssetsName { get; set; }

        public GameObject[] sceneComponent { get; private set; }
        /// <summary>
        /// When true, the scene objects are shared scene objects that must only be hidden, not
        /// destroyed.
        /// </summary>
        private bool sceneComponentIsDefault = false;

        /// <summary>
        /// Shallow copy: the copy shares the scene object array and the GameObjects in it, so
        /// showing, hiding or destroying them through one instance affects the other.
        /// </summary>
        public AssetsStruct Copy()
        {
            var copy = new AssetsStruct();
            copy.textureAssetsName = textureAssetsName;
            copy.material = material;
            copy.avatar = avatar;
            copy.virtualAvatar = virtualAvatar;

            copy.sceneComponentAssetsName = sceneComponentAssetsName;
            copy.sceneComponentIsDefault = sceneComponentIsDefault;
            copy.sceneComponent = sceneComponent;

            return copy;
        }


        /// <summary>
        /// 只是简单的设置一下显隐
        /// </summary>
        public void DeActiveSceneComponent()
        {
            // Only hides the objects; the array and the objects stay in place.
            if (sceneComponent == null) return;
            for (var i = 0; i < sceneComponent.Length; i++)
            {
                var component = sceneComponent[i];
                component.SetActive(false);
            }
        }

        /// <summary>
        /// Destory是需要销毁的
        /// </summary>
        public void DestorySceneComponent()
        {
            if (sceneComponent == null) return;
            for (var i = 0; i < sceneComponent.Length; i++)
            {
                var component = sceneComponent[i];
                // Default objects belong to the scene and are reused, so they are only hidden;
                // downloaded instances are destroyed.
                if (sceneComponentIsDefault)
                    component.SetActive(false);
                else
                    Object.Destroy(component);
            }

            // Clearing the array makes a second call a no-op.
            sceneComponent = null;
        }

        public void SetupSceneComponent(Object[] prefab)
        {
            // Each asset is instantiated; an instance that is not a GameObject leaves a null
            // entry.
            this.sceneComponent = new GameObject[prefab.Length];
            for (var i = 0; i < prefab.Length; i++)
                this.sceneComponent[i] = Object.Instantiate(prefab[i]) as GameObject;
        }

        public void SetupSceneComponentDefault(GameObject[] component)
        {
            this.sceneComponent = new GameObject[component.Length];
            for (var i = 0; i < component.Length; i++)
            {
                var item = component[i];
                // The given default objects are referenced and shown, not copied.
                item.SetActive(true);
                this.sceneComponent[i] = item;
            }

            // Lets DestorySceneComponent recognise these objects as defaults.
            sceneComponentIsDefault = true;
        }

        public void ReActive()
        {
            // Expects sceneComponent to be set; it shows every object again after a cache hit.
            for (var i = 0; i < sceneComponent.Length; i++)
            {
                var component = sceneComponent[i];
                component.SetActive(true);
            }
        }
    }
}
