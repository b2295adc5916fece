/*
 * Keeps per-planet location lists in AllLocations, filled from the storage cache or by POSTs to
 * the v3 locations endpoint, and turns each location's latitude and longitude into a unit-sphere
 * Position. Each download merges its results into the planet's list, saves the whole dictionary
 * back to storage, and records Animation and Model attachments in a per-planet asset list whose
 * bundles LoadAttachmentAssets later resolves and loads. Notebook objects can be pushed into the
 * same list as stable entries that downloads leave untouched. The visibility methods use the
 * planet object's transform and the main camera to publish a filtered, weighted subset through
 * LocationsVisiable. AllLocations starts null, so LoadCacheLocations or ReloadLocations has to run
 * before anything that reads it.
 */
using Matrix.Api;
using Newtonsoft.Json;
using DordeZo.Model;
using DordeZo.Model.Location;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace DordeZo.Services
{
    public class LocationsService
    {
        #region Refrence
        OpenIdService openId;
        StorageService setting;
        #endregion

        #region Location
        /// <summary>
        /// Per-planet asset entries for location attachments; entries marked Stable came from
        /// PushNotebookAttachmentObject, and the rest are rebuilt whenever their location is
        /// downloaded again.
        /// </summary>
        Dictionary<string, List<LocationAttachmentAsset>> attachmentCheckAssetDict = new Dictionary<string, List<LocationAttachmentAsset>>();
        
        /// <summary>
        /// Last center and distance given to SetViewport; a zero center means no viewport has been
        /// stored yet, so the next SetViewport call always filters.
        /// </summary>
        Vector3 currentCenter;
        float currentDistance;

        static LocationsService _instance;
        
        /// <summary>
        /// Leaves AllLocations null; only LoadCacheLocations assigns it, and the other readers
        /// index it directly.
        /// </summary>
        LocationsService()
        {
            LocationState = ServiceState.None;
            AttachmentAssetState = ServiceState.None;

            openId = OpenIdService.Default;
            setting = StorageService.Default;
            LocationsVisiable = new ReactiveProperty<List<LocationView>>(new List<LocationView>());
        }

        /// <summary>
        /// The cache key includes the current language, so each language keeps its own saved copy
        /// and switching language starts from that language's cache.
        /// </summary>
        string AllLocationsCacheKey => "AllLocationsCacheKey-" + OptionsService.Default.Language;

        public Dictionary<string, List<LocationView>> AllLocations { get; set; }
        public ReactiveProperty<List<LocationView>> LocationsVisiable { get; set; }
        /// <summary>
        /// FilterLocations keeps nothing unless MaxCountFilter is above zero; a null MaxLevelFilter
        /// keeps every level.
        /// </summary>
        public int? MaxLevelFilter { get; set; }
        public int? MaxCountFilter { get; set; }

        public static LocationsService Default
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LocationsService();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Expects radians and builds the unit vector with Y as the polar axis. For example,
        /// latitude 0 and longitude 0 give (1, 0, 0), and a latitude of pi/2 gives (0, 1, 0)
        /// whatever the longitude.
        /// </summary>
        void calcLocationPositionByRad(LocationView location)
        {
            float x = Mathf.Cos(location.Latitude) * Mathf.Cos(location.Longitude);
            float y = Mathf.Sin(location.Latitude);
            float z = Mathf.Sin(location.Longitude) * Mathf.Cos(location.Latitude);
            location.Position = new Vector3(x, y, z);
            location.Position.Normalize();
        }

        /// <summary>
        /// Overwrites Latitude and Longitude with their radian values, so the stored location stays
        /// in radians from here on. This is why cached lists go through calcLocationPositionByRad
        /// and are not converted a second time.
        /// </summary>
        void calcLocationPositionByDeg(LocationView location)
        {
            location.Latitude = location.Latitude * Mathf.Deg2Rad;
            location.Longitude = location.Longitude * Mathf.Deg2Rad;
            calcLocationPositionByRad(location);
        }

        /// <summary>
        /// If the store reports DateTime.MaxValue as the cache's last save time, no update is
        /// requested. Otherwise every known planet is asked for the changes made since that time.
        /// </summary>
        public IEnumerator RequestUpdate()
        {
            var lastSaveTime = setting.LastSaveTime(AllLocationsCacheKey);
            if (lastSaveTime == DateTime.MaxValue)
            {
                yield break;
            }

            yield return GetLocationsUpdateAll(lastSaveTime);
        }

        /// <summary>
        /// Copies the keys first because DownloadLocationsV2 assigns AllLocations[planet] between
        /// steps, and a live key enumerator would fail after that write.
        /// </summary>
        IEnumerator GetLocationsUpdateAll(DateTime lastUpdateTime)
        {
            var allKeys = new List<string>(AllLocations.Keys);
            foreach (var key in allKeys)
            {
                var opt = new LocationSearchOptions
                {
                    Planet = key,
                    LastUpdate = lastUpdateTime,
                    IncludeDetails = true
                };

                yield return DownloadLocationsV2(opt);
            }
        }

        /// <summary>
        /// Builds the level text from the two bounds: levelMin 1 with levelMax 100 sends "1-100".
        /// When levelMax is not above levelMin, only levelMin is sent, so (0, 0) sends "0".
        /// </summary>
        public IEnumerator GetLocationsByLevel(string planet, int levelMin, int levelMax = 0, int limit = 0, bool details = false)
        {
            var level = levelMax <= levelMin ? $"{levelMin}" : $"{levelMin}-{levelMax}";

            var opt = new LocationSearchOptions
            {
                Planet = planet,
                Level = level,
                IncludeDetails = details,
                Limit = limit
            };

            yield return DownloadLocationsV2(opt);
        }

        /// <summary>
        /// Fetches details in batches of the 25 lowest-level locations that have no Attachments
        /// yet, waits 0.1 s between batches, and calls itself until none are left. It then runs
        /// RequestUpdate once to pull changes made since the last save.
        /// </summary>
        public IEnumerator CheckAndGetLocationsDetails(string planet)
        {
            var locations = AllLocations[planet];
            // 最多一次取25个详情
            var id_list = locations.Where(i => i.Attachments == null).OrderBy(i=>i.Level).Take(25).Select(i => i.Id);
            if(!id_list.Any())
            {
                // 拿不到而锁启动更新函数
                yield return this.RequestUpdate();
                yield break;
            }

            yield return GetLocationsById(planet, id_list);

            yield return new WaitForSeconds(0.1f);
            yield return CheckAndGetLocationsDetails(planet);
        }

        /// <summary>
        /// Does not filter the visible list unless refreshImmedia is set; the ids are sent as
        /// given.
        /// </summary>
        public IEnumerator GetLocationsById(string planet, IEnumerable<string> id, bool refreshImmedia = false)
        {
            var opt = new LocationSearchOptions
            {
                Planet = planet,
                IncludeDetails = true,
                Id = id
            };
            yield return DownloadLocationsV2(opt, refreshImmedia);
        }

        /// <summary>
        /// Merges one page of results into AllLocations[options.Planet]. A failed request only logs
        /// and returns, so LocationState stays Waiting; an empty result marks the state Finished
        /// and changes nothing.
        /// </summary>
        IEnumerator DownloadLocationsV2(LocationSearchOptions options, bool refreshImmedia = false)
        {
            // Every request waits until the app token check passes, and this can hold the
            // coroutine for as long as that check fails.
            yield return new WaitUntil(() => openId.CheckAppToken());

            LocationState = ServiceState.Waiting;
            var url = Settings.Default.DordeZoHost + "/api/v3/locations";

            var http = new UnityWebRequest(url).AsPost()
                .SendAsJson(options)
                .AddARHeaders();

            yield return http.SendWebRequest();

            var result = http.ToApiResponse<PagedResponse<LocationView>>();
            if (result == null || result.Status != 200)
            {
                Debug.LogErrorFormat("Error while loading locations v3: [code: {0}, msg: {1}]", result?.Status,
                    result?.Message);
                yield break;
            }

            var items = result.Items;
            if (items == null || items.Count == 0)
            {
                LocationState = ServiceState.Finished;
                yield break;
            }

            // Positions are computed before the merge, so every stored location has Position set
            // and its angles already in radians.
            items.ForEach(calcLocationPositionByDeg);
            var newItems = items.ToDictionary(i => i.Id, i => i);

            List<LocationView> olds;
            if (!AllLocations.TryGetValue(options.Planet, out olds))
            {
                olds = new List<LocationView>();
            }
            // Old entries whose id came back are dropped before the status filter runs, so a
            // returned location with a non-zero Status is removed from the list and not replaced.
            olds.RemoveAll(i => newItems.ContainsKey(i.Id));

            items.RemoveAll(i => i.Status != 0);

            // AddRange appends, so refreshed locations move to the end of the planet's list.
            olds.AddRange(items);
            AllLocations[options.Planet] = olds;

            LocationState = ServiceState.Finished;

            if (refreshImmedia)
            {
                FilterLocations(options.Planet);
            }
            // Saves the whole dictionary for every planet after each page, not just the planet
            // that changed.
            CacheLocations();
            // Receives the list after the status filter, so asset entries are built only for
            // locations that were kept.
            UpdateAssetList(items, options.Planet);
        }

        /// <summary>
        /// For each location that has attachments, its non-stable entries are removed and one entry
        /// is added for each of its Animation or Model attachments. AttachmentAssetState goes to
        /// Waiting whenever an entry is added, and a planet's list is created only when it first
        /// needs an entry.
        /// </summary>
        void UpdateAssetList(List<LocationView> items, string planet)
        {
            List<LocationAttachmentAsset> checkList = null;
            var isHave = attachmentCheckAssetDict.TryGetValue(planet, out checkList);

            items.ForEach(i =>
            {
                if (i.Attachments != null && i.Attachments.Count > 0)
                {
                    if (isHave)
                    {
                        checkList.RemoveAll(asset => !asset.Stable && asset.LocationId == i.Id);
                    }
                    i.Attachments.ForEach(a =>
                    {
                        if (a.UrlType == LocationView.DetailType.Animation || a.UrlType == LocationView.DetailType.Model)
                        {
                            if (!isHave)
                            {
                                checkList = new List<LocationAttachmentAsset>();
                                attachmentCheckAssetDict[planet] = checkList;
                                isHave = true;
                            }

                            // TagUrl is the attachment URL joined by underscores to the platform
                            // name and the resource engine version, so each platform and engine
                            // version resolves its own bundle.
                            checkList.Add(new LocationAttachmentAsset
                            {
                                LocationId = i.Id,
                                AttachmentId = a.Id,
                                TagUrl = a.Url + "_" + AssetBundleService.PlatformName + "_" + AssetsLoadManager2.ResourceEngineVersion
                            });
                            AttachmentAssetState = ServiceState.Waiting;
                        }
                    });
                }
            });
        }
        #endregion

        #region Asset
        public ServiceState AttachmentAssetState { get; private set; }
        public bool AttachmentAssetStateHasError { get; private set; }

        /// <summary>
        /// Resolves the entry's TagUrl into a bundle URL and hash from a JSON response whose url
        /// and meta fields fill BundleUrl and BundleHash. On an HTTP or network error it sets the
        /// shared error flag, which makes DownloadAttachmentAsset skip every entry that comes after
        /// it in the pass.
        /// </summary>
        public IEnumerator CheckAttachmentAsset(LocationAttachmentAsset assetData)
        {
            var req = UnityWebRequest.Get(assetData.TagUrl);
            yield return req.SendWebRequest();
            if (req.isHttpError || req.isNetworkError)
            {
                AttachmentAssetStateHasError = true;
                Debug.LogErrorFormat("Error check location attachment assetbundle resource [location: {0}, attachment: {1}]", assetData.LocationId, assetData.AttachmentId);
                yield break;
            }

            var text = req.downloadHandler.text;
            var info = JsonConvert.DeserializeObject<FileResponse>(text);

            assetData.BundleUrl = info.url;
            assetData.BundleHash = info.meta;
        }

        /// <summary>
        /// Does nothing once the error flag is set or when the bundle URL or hash is missing.
        /// Passing the hash lets Unity serve a cached bundle with that hash, and a CRC of 0 turns
        /// off the CRC check.
        /// </summary>
        public IEnumerator DownloadAttachmentAsset(LocationAttachmentAsset assetData)
        {
            if (AttachmentAssetStateHasError || string.IsNullOrEmpty(assetData.BundleUrl) || string.IsNullOrEmpty(assetData.BundleHash))
            {
                yield break;
            }

            var req = UnityWebRequestAssetBundle.GetAssetBundle(assetData.BundleUrl, Hash128.Parse(assetData.BundleHash), 0);
            yield return req.SendWebRequest();
            if (req.isHttpError || req.isNetworkError)
            {
                AttachmentAssetStateHasError = true;
                Debug.LogErrorFormat("Error download location attachment assetbundle resource [location: {0}, attachment: {1}]", assetData.LocationId, assetData.AttachmentId);
                yield break;
            }

            var handler = req.downloadHandler as DownloadHandlerAssetBundle;
            var bundle = handler.assetBundle;
            // loader.asset is the first loaded asset; if it is not a GameObject, Component stays
            // null and the entry is tried again on the next LoadAttachmentAssets pass.
            var loader = bundle.LoadAllAssetsAsync();
            yield return loader;
            var obj = loader.asset as GameObject;
            assetData.Component = obj;
            // Unload(false) releases the bundle but keeps the loaded objects, so the stored
            // Component stays usable.
            bundle.Unload(false);
        }

        /// <summary>
        /// Requires the planet, the location and a Notebook attachment whose Content equals name;
        /// any missing one makes this throw.
        /// </summary>
        public void PushNotebookAttachmentObject(string planet, string locationId, string name, GameObject obj)
        {
            var location = AllLocations[planet].Find(i => i.Id == locationId);
            var attachment = location.Attachments.Find(i => i.UrlType == LocationView.DetailType.Notebook && i.Content == name);


            List<LocationAttachmentAsset> checkList = null;
            var isHave = attachmentCheckAssetDict.TryGetValue(planet, out checkList);

            if (!isHave)
            {
                checkList = new List<LocationAttachmentAsset>();
                attachmentCheckAssetDict[planet] = checkList;
            }

            // The entry is Stable and already has a Component, so UpdateAssetList will not remove
            // it and LoadAttachmentAssets will not try to download it.
            checkList.Add(new LocationAttachmentAsset
            {
                LocationId = locationId,
                AttachmentId = attachment.Id,
                Component = obj,
                Stable = true,
                AttachmentTitle = attachment.Title,
                ContentName = name
            });
        }

        /// <summary>
        /// 当地点列表当中检测到有变化的时候调用本方法
        /// </summary>
        /// <param name="planet"></param>
        public void RefreshNotebookAttachmentObjects(string planet)
        {
            // Matches each stable notebook entry to its attachment again by content name, title
            // and Notebook type, because attachment ids can change when locations are reloaded.
            var locations = AllLocations[planet];
            List<LocationAttachmentAsset> checkList = null;
            var isHave = attachmentCheckAssetDict.TryGetValue(planet, out checkList);

            if (!isHave)
            {
                return;
            }

            
            for (var i = 0; i < checkList.Count; i++)
            {
                var item = checkList[i];
                // Entries without a ContentName, and entries that are not stable, are left as they
                // are.
                if (item.ContentName == null)
                {
                    continue;
                }
                if (!item.Stable)
                {
                    continue;
                }

                var allLocation = locations.Find(l => item.LocationId == l.Id);

                if (allLocation == null)
                {
                    // -1 marks the entry for removal after the loop, so the list is never changed
                    // while the loop indexes it.
                    item.AttachmentId = -1;
                    continue;
                }
                var attachment = allLocation.Attachments.Find(attachmentItem => attachmentItem.Content == item.ContentName && attachmentItem.Title == item.AttachmentTitle && attachmentItem.UrlType == LocationView.DetailType.Notebook);

                if(attachment==null)
                {
                    item.AttachmentId = -1;
                    continue;
                }
                item.AttachmentId = attachment.Id;

            }

            checkList.RemoveAll(i => i.AttachmentId == -1);

        }

        /// <summary>
        /// Clears the error flag, then goes through every planet's entries in turn, resolving a
        /// bundle URL where one is missing and downloading each entry that has no Component yet.
        /// Once any step fails, the remaining downloads are skipped, but the state is still set to
        /// Finished at the end.
        /// </summary>
        public IEnumerator LoadAttachmentAssets()
        {
            AttachmentAssetStateHasError = false;

            foreach (var checkList in attachmentCheckAssetDict.Values)
            {
                for (var i = 0; i < checkList.Count; i++)
                {
                    var item = checkList[i];
                    if (item.Component != null)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(item.BundleUrl))
                    {
                        yield return CheckAttachmentAsset(item);
                    }

                    yield return DownloadAttachmentAsset(item);
                }
            }

            AttachmentAssetState = ServiceState.Finished;
        }

        /// <summary>
        /// Returns null unless a matching entry for that planet already has a loaded Component.
        /// </summary>
        public GameObject GetAttachmentAsset(string locationId, int attachmentId, string planet)
        {
            List<LocationAttachmentAsset> checkList = null;
            var isHave = attachmentCheckAssetDict.TryGetValue(planet, out checkList);
            if (!isHave)
            {
                return null;
            }
            var item = checkList.Find(i => i.LocationId == locationId && i.AttachmentId == attachmentId && i.Component != null);
            if (item == null)
            {
                return null;
            }

            return item.Component;
        }

        /// <summary>
        /// Safe to call before the cache is loaded, because a null AllLocations returns false.
        /// </summary>
        public bool HasLocations(string planet)
        {
            return AllLocations != null && AllLocations.ContainsKey(planet) && AllLocations[planet].Count > 0;
        }
        #endregion

        #region Visiable
        /// <summary>
        /// Normalizes the center and skips filtering when the center has moved less than 0.05 and
        /// the distance has not dropped by 10 or more. An increase in distance of any size makes dd
        /// negative and so also skips.
        /// </summary>
        public IEnumerator SetViewport(string planetKey, Vector3 center, float distance)
        {
            if (HasLocations(planetKey))
            {
                center.Normalize();
                if (currentCenter != default(Vector3))
                {
                    var d = Vector3.Distance(currentCenter, center);
                    var dd = currentDistance - distance;
                    if (d < 0.05 && dd < 10)
                    {
                        yield break;
                    }
                }
                currentCenter = center;
                currentDistance = distance;

                FilterLocations(planetKey);
            }
        }

        /// <summary>
        /// Resets the stored viewport so the next SetViewport call filters whatever the new center
        /// and distance are.
        /// </summary>
        public void RefreshFource()
        {
            currentDistance = 0;
            currentCenter = new Vector3();
        }

        #region 搜索游戏地点
        /// <summary>
        /// 搜索在这个游戏里面的地点
        /// </summary>
        /// <param name="planet"></param>
        /// <returns></returns>
        public List<LocationView> FindGameLocation(string planet)
        {
            // Returns null, not an empty list, for a planet that has not been loaded.
            if (!AllLocations.ContainsKey(planet))
            {
                return null;
            }
            var allLocations = AllLocations[planet];

            // Keeps named locations of feature type "AA" that have at least one Text attachment
            // and one Image attachment among two or more attachments.
            var list = allLocations.Where(i => i.FeatureType == "AA")
                    .Where(
                        i =>
                            !string.IsNullOrEmpty(i.Name) &&
                            i.Attachments != null &&
                            i.Attachments.Count >= 2)
                    .Where(
                        i =>
                            i.Attachments.Find(a => a.UrlType == LocationView.DetailType.Text) != null &&
                            i.Attachments.Find(a => a.UrlType == LocationView.DetailType.Image) != null);

            // The visibility checks read the live camera and planet transforms, so the result
            // depends on the moment of the call.
            var list2 = list.Where(i => isOnFace(i)).Where(i => inViewport(LocationToViewport(i)));

            var list3 = list2.ToList();

            // Sorts by distance from the camera to each location's world position, nearest first.
            list3.Sort((i1, i2) =>
            {
                var d1 = locationToWorldPos(i1);
                var d2 = locationToWorldPos(i2);
                var wd = Camera.main.transform.position;

                if (Vector3.Distance(d1, wd) > Vector3.Distance(d2, wd))
                    return 1;
                else
                    return -1;
            });

            return list3;
        }
        #endregion

        /// <summary>
        /// Publishes a new list through LocationsVisiable. When MaxCountFilter is null or not above
        /// zero, the first test rejects everything and an empty list is published.
        /// </summary>
        void FilterLocations(string planet)
        {
            if (!AllLocations.ContainsKey(planet))
            {
                return;
            }
            var allLocations = AllLocations[planet];


            // A location passes if it is named, not of type "MO", and within the level cap, and if
            // it has two or more attachments that include a Text one with content and at least one
            // of another type.
            var list = allLocations.Where(
                    i => MaxCountFilter != null && (int)MaxCountFilter > 0 && (MaxLevelFilter == null || i.Level <= MaxLevelFilter.Value))
                .Where(i => i.FeatureType != "MO" && // Remove moon
                            !string.IsNullOrEmpty(i.Name) && // title is null   
                            i.Attachments != null && // 附件为空
                            i.Attachments.Count >= 2)
                .Where(i => i.Attachments.Find(a=>a.UrlType == LocationView.DetailType.Text && !string.IsNullOrEmpty(a.Content)) != null && // Remove null premier 去掉没有原生语言的文本
                            i.Attachments.Find(a=>a.UrlType != LocationView.DetailType.Text)!= null);

            var list2 = list.Where(i => currentType(i));
            var list3 = list2.Where(i => isOnFace(i));
            var list4 = list3.Where(i => inViewport(LocationToViewport(i)));
            var list5 = list4.OrderByDescending(i => locationWeight(i));
            // The count cap is applied after sorting, so the highest-weighted locations are the
            // ones kept.
            var list6 = list5.Take(MaxCountFilter ?? 0).ToList();

            LocationsVisiable.Value = list6;
        }

        /// <summary>
        /// None keeps every location, Terrain and Spacecraft split on IsHistory, and Animation and
        /// Model need an attachment of that type; any other type keeps nothing.
        /// </summary>
        bool currentType(LocationView location)
        {
            var type = LocationManager.Default.CurrentShowType;
            if (type == LocationManager.LocationType.None)
            {
                return true;
            }
            else if (type == LocationManager.LocationType.Terrain)
            {
                return !location.IsHistory;
            }
            else if(type == LocationManager.LocationType.Spacecraft)
            {
                return location.IsHistory;
            }
            else if (type == LocationManager.LocationType.Animation)
            {
                return location.Attachments.Find(i => i.UrlType == LocationView.DetailType.Animation) != null;
            }
            else if (type == LocationManager.LocationType.Model)
            {
                return location.Attachments.Find(i => i.UrlType == LocationView.DetailType.Model) != null;
            }

            return false;
        }

        /// <summary>
        /// Rotates the unit position by the planet's rotation, scales it by 70 and offsets it by
        /// the planet's center.
        /// </summary>
        Vector3 locationToWorldPos(LocationView location)
        {
            var center = LocationManager.Default.PlanetObject.transform.position;
            

            var q = LocationManager.Default.PlanetObject.transform.rotation;

            var wpos = q * location.Position;
            wpos = wpos * 70 + center;


            return wpos;
        }

        /// <summary>
        /// dir_c points from the camera to the planet center, so a dot product below -0.7 means the
        /// rotated position points back toward the camera, within about 45.6 degrees of that
        /// direction.
        /// </summary>
        bool isOnFace(LocationView location)
        {
            var center = LocationManager.Default.PlanetObject.transform.position;

            var dir_c = center - Camera.main.transform.position;
            dir_c.Normalize();

            var q = LocationManager.Default.PlanetObject.transform.rotation;

            var wpos = q * location.Position;

            var dd = Vector3.Dot(dir_c, wpos);

            if (dd < -0.7f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bounds are exclusive, so points exactly on the viewport edge count as outside.
        /// </summary>
        bool inViewport(Vector2 vpos)
        {
            if (vpos.x > 0 && vpos.y > 0 && vpos.x < 1 && vpos.y < 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The depth value from WorldToViewportPoint is dropped when the result becomes a Vector2.
        /// </summary>
        Vector2 LocationToViewport(LocationView location)
        {
            var wpos = locationToWorldPos(location);
            var vpos = Camera.main.WorldToViewportPoint(wpos);
            return vpos;
        }

        float locationWeight(LocationView location)
        {
            // Division comes first: Level 2 gives 1/2 + 1 = 1.5, and Level 1 gives 2.
            var w = 1.0f / location.Level + 1;

            var wpos = locationToWorldPos(location);

            var eyePos = Camera.main.transform.position;
            var camDir = Camera.main.transform.forward;

            var vp = Math3d.ProjectPointOnLine(eyePos, camDir, wpos);
            var lengthPlane = Vector3.Distance(vp, wpos); // 顶点到这条线的垂直顶点线的长度
            var lengthPlaneW = 1.0f / lengthPlane;
            // The level term is scaled by 0.7, and nearness to the camera's forward line adds
            // 1/lengthPlane; a point 0.5 units off that line adds 2. For a finite distance,
            // 80/currentDistance is the same for every location in a pass, so it does not change
            // the order.
            w = w * 0.7f + lengthPlaneW + ( 80 / (currentDistance) );

            return w;
        }
        #endregion

        #region NeedCache
        public ServiceState LocationState { get; private set; }

        /// <summary>
        /// Saves every planet's list, with its angles already in radians, under the current
        /// language's key.
        /// </summary>
        void CacheLocations()
        {
            setting.Save(AllLocationsCacheKey, AllLocations);
        }

        /// <summary>
        /// Replaces AllLocations with the cached dictionary, or with an empty one if nothing is
        /// cached, then rebuilds positions and asset entries. The state becomes Finished only if at
        /// least one planet was cached.
        /// </summary>
        public void LoadCacheLocations()
        {
            AllLocations = setting.Get(AllLocationsCacheKey, new Dictionary<string, List<LocationView>>());
            foreach (var item in AllLocations)
            {
                var list = item.Value;
                list.ForEach(calcLocationPositionByRad);
                UpdateAssetList(list, item.Key);
            }

            if (AllLocations.Count > 0)
            {
                LocationState = ServiceState.Finished;
            }
        }

        /// <summary>
        /// Called with no cache for the planet, it downloads level 0 and then levels 1 to 100 with
        /// details. After either path, notebook entries are matched to the current attachment ids
        /// again.
        /// </summary>
        public IEnumerator ReloadLocations(string planet)
        {
            LoadCacheLocations();
            if (HasLocations(planet))
            {
                yield return CheckAndGetLocationsDetails(planet);
            }
            else
            {
                yield return GetLocationsByLevel(planet, 0, 0, 0, true);
                yield return GetLocationsByLevel(planet, 1, 100, 0, true);
            }

            RefreshNotebookAttachmentObjects(planet);
        }
        #endregion
    }
}
