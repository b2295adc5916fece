/*
 * Manages downloading of per-planet asset groups and hands out their loaded assets. PushPlanet
 * builds a PlanetAssetGroup of loaders for a planet and queues it in waitingList. Each frame,
 * Update calls updateDownload, which moves finished groups from loadingList to completeList and
 * starts at most one waiting group while fewer than MaxDownloadCount are loading. Lookups such as
 * TryGetAsset and GetAssetLoader read only completeList, so assets are reachable only once their
 * whole group is done. Restart and RefreshPlanets move groups back to the queue or drop them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using AssetBundleService = DordeZo.Services.AssetBundleService;
using Settings = DordeZo.Settings;

public class AssetsLoadManager2 : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; other code reaches the manager through this static field.
    /// </summary>
    public static AssetsLoadManager2 Default;
    /// <summary>
    /// Caps how many groups may be loading at once; updateDownload compares currentDownloadCount
    /// against it before starting another group.
    /// </summary>
    [Range(1, 10)]
    public int MaxDownloadCount = 3;
    /// <summary>
    /// Incremented in startDownload and decremented when a group finishes or is removed by
    /// RefreshPlanets, so it stays equal to the number of groups in loadingList.
    /// </summary>
    private int currentDownloadCount;

    /// <summary>
    /// A group moves from waiting to loading to complete. HasPlanet checks all three lists, so
    /// PushPlanet never queues the same planet id twice. Groups that ended with errors also land in
    /// completeList.
    /// </summary>
    private List<PlanetAssetGroup> completeList = new List<PlanetAssetGroup>();
    private List<PlanetAssetGroup> loadingList = new List<PlanetAssetGroup>();
    private List<PlanetAssetGroup> waitingList = new List<PlanetAssetGroup>();

    /// <summary>
    /// Asset names listed here are not downloaded; their avatar, virtual avatar and material
    /// loaders hold the three default objects below instead.
    /// </summary>
    public string[] defaultAssetsNames;
    public Material planetMaterialDefault;
    public Sprite planetAvatarDefault;
    public Sprite planetVirtualAvatarDefault;
    /// <summary>
    /// Each name is matched against the ARSceneComponentBase.Name of a prefab in
    /// sceneComponetDefault when PushPlanet builds the scene component loader.
    /// </summary>
    public string[] defaultSceneComponetNames;
    public GameObject[] sceneComponetDefault;

    /// <summary>
    /// Searches only completed groups. It returns false while the planet is waiting or loading, or
    /// when no loader has that name. It throws for a preload loader, whose Assets must be reached
    /// through GetAssetLoader instead.
    /// </summary>
    public bool TryGetAsset(string planetId, string assetName, out UnityEngine.Object[] asset) {
        AssetLoader2 loader = GetAssetLoader(planetId, assetName);
        if (loader != null) {
            if (loader.IsPreLoad) {
                throw new Exception("Dont get asset with preload asset loader, use GetAssetLoader instead");
            }
            asset = loader.Assets;
            return true;
        }
        asset = null;
        return false;
    }
    /// <summary>
    /// Returns null when the planet is not complete or when no loader in its group has exactly this
    /// name. Names come from AvatarName, VirtualAvatarName, MaterialName or the scene bundle name
    /// used in PushPlanet.
    /// </summary>
    public AssetLoader2 GetAssetLoader(string planetId, string assetName) {
        PlanetAssetGroup planetAssetGroup;
        var tryGetResult = TryGet(planetId, out planetAssetGroup);
        if (tryGetResult) {
            var assetLoader = planetAssetGroup.LoaderList.Find(i => i.Name == assetName);
            return assetLoader;
        }
        return null;
    }
    public bool TryGet(string planetId, out PlanetAssetGroup assetGroup) {
        var planetAssetGroup = completeList.Find(i => i.Planet.Id == planetId);
        assetGroup = planetAssetGroup;
        return assetGroup != null;
    }

    /// <summary>
    /// Complete groups report 1 and waiting or unknown ids report 0. Only a group that is actually
    /// loading reports its own partial progress.
    /// </summary>
    public float Progress(string id) {
        if (IsComplete(id)) {
            return 1f;
        }
        if (IsWaiting(id)) {
            return 0f;
        }
        if (!IsLoading(id)) {
            return 0f;
        }
        var planetAssetGroup = loadingList.Find(i => i.Planet.Id == id);
        return planetAssetGroup.Progress();
    }
    public bool IsComplete(string id) {
        return completeList.Exists(i => i.Planet.Id == id);
    }
    public bool IsLoading(string id) {
        return loadingList.Exists(i => i.Planet.Id == id);
    }
    public bool IsWaiting(string id) {
        return waitingList.Exists(i => i.Planet.Id == id);
    }
    public bool IsError(string id) {
        // A group with a check or download error still counts as complete, so IsComplete and
        // Progress report it as finished; this method is what tells failure apart from success.
        return completeList.Exists(i => i.Planet.Id == id && (i.IsCheckError || i.IsDownloadError));
    }
    public bool HasPlanet(string id) {
        return IsComplete(id) || IsLoading(id) || IsWaiting(id);
    }
    /// <summary>
    /// Appends a suffix before asking AssetBundleService for a Sprite file name; for example,
    /// "moon" is looked up as "moonvirtualavatar".
    /// </summary>
    public string VirtualAvatarName(string assetsName) {
        return AssetBundleService.FileName<Sprite>(assetsName + "virtualavatar");
    }
    public string AvatarName(string assetsName) {
        return AssetBundleService.FileName<Sprite>(assetsName + "avatar");
    }
    public string MaterialName(string assetsName) {
        return AssetBundleService.FileName<Material>(assetsName);
    }
    /// <summary>
    /// Builds MediaHost + "/tag/" + name_platform_version; for example, name "moon" on platform P
    /// gives MediaHost/tag/moon_P_ followed by ResourceEngineVersion.
    /// </summary>
    private string assetsCheckUrl(string assetsName) {
        var mediaHost = Settings.Default.MediaHost;
        var tagUrl = mediaHost + "/tag";
        var url = string.Format("{0}/{1}_{2}_{3}", tagUrl, assetsName, AssetBundleService.PlatformName, ResourceEngineVersion);
        return url;
    }
    /// <summary>
    /// Returns without doing anything if the planet id is already waiting, loading or complete.
    /// </summary>
    public void PushPlanet(PlanetEntity planet) {
        if (HasPlanet(planet.Id)) {
            return;
        }
        var planetAssetData = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
        var assetsNames = planetAssetData.AllAssets();
        var sceneComponetBundleName = planetAssetData.scene_bundle;
        var planetAssetGroup = new PlanetAssetGroup(planet);
        // Each asset name contributes three loaders, for the avatar, the virtual avatar and the
        // material, all keyed by their derived file names.
        for (var i = 0; i < assetsNames.Length; i++) {
            var assetsName = assetsNames[i];
            var avatarName = AvatarName(assetsName);
            var virtualAvatarName = VirtualAvatarName(assetsName);
            var materialName = MaterialName(assetsName);
            if (defaultAssetsNames.Contains(assetsName)) {
                planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetDefaultAssetLoader(avatarName, new UnityEngine.Object[] { planetAvatarDefault }, false));
                planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetDefaultAssetLoader(virtualAvatarName, new UnityEngine.Object[] { planetVirtualAvatarDefault }, false));
                planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetDefaultAssetLoader(materialName, new UnityEngine.Object[] { planetMaterialDefault }, false));
            }
            else {
                var avatarCheckUrl = assetsCheckUrl(avatarName);
                var virtualAvatarCheckUrl = assetsCheckUrl(virtualAvatarName);
                var materialCheckUrl = assetsCheckUrl(materialName);
                planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetAssetBundleLoader(avatarName, avatarCheckUrl, false, false));
                planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetAssetBundleLoader(virtualAvatarName, virtualAvatarCheckUrl, false, false));
                planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetAssetBundleLoader(materialName, materialCheckUrl, false, false));
            }
        }
        
        // The scene component gets a default loader with a built-in prefab when its bundle name is
        // listed; otherwise it gets a bundle loader with a check URL.
        if (defaultSceneComponetNames.Contains(sceneComponetBundleName)) {
            // First throws when no prefab's ARSceneComponentBase.Name matches, so every name in
            // defaultSceneComponetNames needs a matching prefab in sceneComponetDefault.
            var defaultPrefab = sceneComponetDefault
                .First(i => sceneComponetBundleName == i.GetComponent<ARSceneComponentBase>().Name);
            if (defaultPrefab != null) {
                planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetDefaultAssetLoader(sceneComponetBundleName, new UnityEngine.Object[] { defaultPrefab }, false));
            }
        }
        else {
            var sceneComponetCheckUrl = assetsCheckUrl(sceneComponetBundleName);
            // In this method, only the scene component bundle loader is created with both flags
            // set to true.
            planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetAssetBundleLoader(sceneComponetBundleName, sceneComponetCheckUrl, true, true));
        }

        // A marker loader is added only when EntityService reports that the planet has no marker
        // yet.
        var hasMarker = EntityService.Default.HasMarker(planet);
        if (!hasMarker) {
            var markerName = planet.AttachmentUrl;
            planetAssetGroup.PushAssetLoader(AssetLoaderFactory.GetMarkerLoader(planet.Id, markerName));
        }

        // The group is only queued here; downloading starts on a later frame through
        // updateDownload.
        waitingList.Add(planetAssetGroup);
    }
    /// <summary>
    /// Only completed groups can be restarted. The group is reset and appended to the end of the
    /// waiting queue, behind any groups already waiting.
    /// </summary>
    public void Restart(string planetId) {
        var pag = completeList.Find(i => i.Planet.Id == planetId);
        if (pag == null) {
            return;
        }
        completeList.Remove(pag);
        pag.Reset();
        waitingList.Add(pag);
    }
    /// <summary>
    /// Drops groups whose planet is no longer in MyPlanets. Groups whose PlanetKey is an image key
    /// or an EnvAR key are kept regardless.
    /// </summary>
    public void RefreshPlanets() {
        var planets = PlanetService.Default.MyPlanets;
        Predicate<PlanetAssetGroup> removePlanets =
            p => !PlanetKeys.IsImage(p.Planet.PlanetKey) &&
                !PlanetKeys.IsEnvAR(p.Planet.PlanetKey) &&
                !planets.Exists(i => i.Id == p.Planet.Id);
        completeList.RemoveAll(removePlanets);
        // RemoveAll returns the number of groups removed, which keeps currentDownloadCount equal
        // to the number of loading groups.
        currentDownloadCount -= loadingList.RemoveAll(removePlanets);
        waitingList.RemoveAll(removePlanets);
    }

    /// <summary>
    /// Starts the Download coroutine of every loader in the group on this component at the same
    /// time. The group leaves loadingList once its IsDone reports true.
    /// </summary>
    private void startDownload(PlanetAssetGroup group) {
        currentDownloadCount++;
        loadingList.Add(group);
        for (int i = 0; i < group.LoaderList.Count; i++) {
            AssetLoader2 loader = group.LoaderList[i];
            StartCoroutine(loader.Download());
        }
    }
    private void updateDownload() {
        for (int i = 0; i < loadingList.Count; i++) {
            PlanetAssetGroup pag = loadingList[i];
            if (pag.IsDone) {
                completeList.Add(pag);
                currentDownloadCount--;
            }
        }
        // Finished groups are removed after the loop so that indices stay valid while iterating.
        loadingList.RemoveAll(i => i.IsDone);

        // Starts at most one waiting group per frame, in first-in order. For example, with
        // MaxDownloadCount 3 and five groups queued, frames 1 to 3 each start one group, and the
        // rest wait for a free slot.
        if (currentDownloadCount < MaxDownloadCount && waitingList.Count > 0) {
            PlanetAssetGroup pag = waitingList.First();
            waitingList.RemoveAt(0);
            startDownload(pag);
        }
    }

    private void Awake() {
        Default = this;
    }
    // Use this for initialization
    void Start () {
        // Loads the AssetBundleService before the first Update can start any download.
        AssetBundleService.Default.Load();
        currentDownloadCount = 0;
    }
	
	// Update is called once per frame
	void Update () {
	    updateDownload();
	}

    /// <summary>
    /// Appended to every check URL by assetsCheckUrl.
    /// </summary>
    public const int ResourceEngineVersion = 20180629;
}
