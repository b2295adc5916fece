/*
 * Loads the planet catalogue and the user's own planets from the DordeZo API and caches both lists
 * in StorageService. The constructor reads that cache back, so the lists can be there before any
 * request. Each server operation is a coroutine that reports through its own ServiceState
 * property. GetMyPlanets orders the result by last active time and raises OnPlanetsListRefresh
 * only when the list changes. A successful Combine or UnCombine resets PlanetListState to None, so
 * the next GetMyPlanetsForce fetches again. That method retries every five seconds until a fetch
 * succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Matrix.Api;
using DordeZo.Model;
using DordeZo.Services;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace DordeZo.Services
{
    public class PlanetService
    {
        private const string PlanetsCacheKey = "PlanetsCacheKey";
        private const string MyPlanetsCacheKey = "MyPlanetsCacheKey";

        public static readonly PlanetService Default = new PlanetService();

        private OpenIdService openId;
        private StorageService setting;
        private LoggerService logger;


        public PlanetService()
        {
            CombineState = ServiceState.None;
            PlanetListState = ServiceState.None;
            UnCombineState = ServiceState.None;
            RenameState = ServiceState.None;
            openId = OpenIdService.Default;
            setting = StorageService.Default;
            logger = LoggerService.Default;
            // No listener can be set yet, so sorting the cached list here raises no refresh event.
            LoadFromCache();
        }


        public List<Planet> Planets { get; protected set; }
        public List<PlanetEntity> MyPlanets { get; protected set; }
        /// <summary>
        /// Anyone can set the listener, but only this class reads and raises it.
        /// </summary>
        public Action OnPlanetsListRefresh { protected get; set; }

        public IEnumerator GetPlanets()
        {
            // The catalogue is fetched at most once: when Planets is already held, from the cache
            // or an earlier call, no request is made. A failure is written to LoggerService and
            // leaves Planets unchanged.
            if (Planets != null) yield break;

            string url = Settings.Default.DordeZoHost + "/api/planets";
            var http = UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Get(url));
            yield return http.SendWebRequest();
            var result = UnityWebRequestHelper.ToApiResponse<ItemsResponse<Planet>>(http);
            if (result.Status != 200)
            {
                logger.LogError("Error while loading \"/api/planets\"", new Exception(result.Message));
            }
            else
            {
                Planets = result.Items;
                SaveToCache();
            }
        }

        /// <summary>
        /// Takes a new list, or nothing, in place of the held one. A null input never clears a held
        /// list. A held null list takes any non-null input. Otherwise the sorted input replaces the
        /// held list only when its sequence differs. Example: held [A, B] and response [C, A] sort
        /// to [A, C], which differs, so it is stored and the event fires.
        /// </summary>
        private void sortMyPlanets(List<PlanetEntity> planets)
        {
            
            if (planets != null) planets = planets.OrderBy(p => p.LastActiveTime).ToList();

            if (planets == null && MyPlanets == null) return;

            if (MyPlanets == null || (planets != null && !planets.SequenceEqual(MyPlanets)))
            {
                MyPlanets = planets;
                OnPlanetsListRefresh?.Invoke();
            }
        }

        /// <summary>
        /// None counts as loading because nothing has been fetched yet; Failed does not.
        /// </summary>
        public bool IsOnLoading => (PlanetListState == ServiceState.None || PlanetListState == ServiceState.Waiting);


        
        public IEnumerator GetMyPlanetsForce()
        {
            // Waits for any fetch in flight, then stops if it succeeded; otherwise it fetches and
            // retries every five seconds with no limit.
            yield return new WaitUntil(() => PlanetListState != ServiceState.Waiting);
            if (PlanetListState == ServiceState.Succeed) yield break;

            yield return GetMyPlanets();
            while (PlanetListState != ServiceState.Succeed)
            {
                yield return new WaitForSeconds(5);
                yield return GetMyPlanets();
            }
        }

        public ServiceState PlanetListState { get; private set; }

        public IEnumerator GetMyPlanets()
        {
            PlanetListState = ServiceState.Waiting;

            string host = Settings.Default.DordeZoHost;
            string url = host + "/api/my/planets";

            var request =
                UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Get(url));

            yield return request.SendWebRequest();

            var result = UnityWebRequestHelper.ToApiResponse<ItemsResponse<PlanetEntity>>(request);
			
            if (result.Status != 200)
            {
                PlanetListState = ServiceState.Failed;
                Debug.LogErrorFormat("Http error while loading \"api/my/planets\": [code: {0}, msg: {1}, device: {2}]",
                    result.Status, result.Message, DeviceIDManager.GetDeviceID());
            }
            else
            {
				var planets = result.Items;
				// Waits only for the product fetch to finish, whether or not it succeeded.
				yield return new WaitUntil(() => ProductService.Default.GetProductsState != ServiceState.Waiting);
				sortMyPlanets(planets);
                SaveToCache();
                // Succeed is set only after the list is sorted and cached.
                PlanetListState = ServiceState.Succeed;
            }
        }

        

        #region 接口2-7 Planet激励操作


        public ServiceState CombineState { get; private set; }

            public IEnumerator Combine(string planetId)
        {
            CombineState = ServiceState.Waiting;

            string url = Settings.Default.DordeZoHost + "/api/planet/combine";
           
            var request =
                UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Post(
                    url, new Dictionary<string, string> {{"id", planetId}}));

            yield return request.SendWebRequest();

            var result = UnityWebRequestHelper.ToApiResponse<ApiResponse>(request);
            // A 409 status is reported as Limit, separate from other failures, and is not logged.
            if (result.Status == 409) // 星球数超过激活上限
            {
                CombineState = ServiceState.Limit;
                yield break;
            }

            if (result.Status != 200)
            {
                CombineState = ServiceState.Failed;
                Debug.LogErrorFormat("Http error while loading \"/api/planet/combine\": [code: {0}, msg: {1}, sn: {2}]",
                    result.Status, result.Message, planetId);
            }
            else
            {
                CombineState = ServiceState.Succeed;
                // The server-side list has changed, so the next forced load has to fetch it again.
                PlanetListState = ServiceState.None;
            }
        }

        public ServiceState UnCombineState { get; private set; }

        public IEnumerator UnCombine(string planetId)
        {
            UnCombineState = ServiceState.Waiting;
            // The local list and its cache are cleared before the request, so they stay null until
            // the next fetch even if the request fails; no refresh event is raised.
            MyPlanets = null;
            SaveToCache();

            string url = Settings.Default.DordeZoHost + "/api/planet/uncombine";

            
            var request =
                UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Post(
                    url, new Dictionary<string, string> {{"id", planetId}}));

            yield return request.SendWebRequest();
            var result = UnityWebRequestHelper.ToApiResponse<ApiResponse>(request);
            if (result.Status != 200)
            {
                UnCombineState = ServiceState.Failed;
                Debug.LogErrorFormat("Http error while loading \"/api/planet/combine\": [code: {0}, msg: {1}, sn: {2}]",
                    result.Status, result.Message, planetId);
            }
            else
            {
                UnCombineState = ServiceState.Succeed;
                PlanetListState = ServiceState.None;
            }
        }

        public ServiceState RenameState { get; private set; }

        public IEnumerator Rename(PlanetEntity planet, string name)
        {
            RenameState = ServiceState.Waiting;

            string url = Settings.Default.DordeZoHost + "/api/planet/rename";
            var req =
                UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Post(
                    url, new Dictionary<string, string> {{"id", planet.Id}, {"name", name}}));

            yield return req.SendWebRequest();

            var result = UnityWebRequestHelper.ToApiResponse<ApiResponse>(req);
            if (result.Status != 200)
            {
                RenameState = ServiceState.Failed;
                Debug.LogErrorFormat("Http error at api rename: [code: {0}, msg: {1}, id: {2}]", result.Status,
                    result.Message, planet.Id);
            }
            else
            {
                RenameState = ServiceState.Succeed;
                // The caller's entity is renamed in place only after the server accepts the
                // change.
                planet.Name = name;
            }
        }

        #endregion



        #region 本地缓存

        private void LoadFromCache()
        {
            Planets = setting.Get(PlanetsCacheKey, Planets);
            List<PlanetEntity> planets = setting.Get(MyPlanetsCacheKey, MyPlanets);
            
            // Cached planets pass through sortMyPlanets so they are ordered the same way as
            // fetched ones.
            sortMyPlanets(planets);
        }

        private void SaveToCache()
        {
            // Both lists are written on every save, including null ones.
            setting.Save(PlanetsCacheKey, Planets);
            setting.Save(MyPlanetsCacheKey, MyPlanets);
        }

        #endregion
    }
}
