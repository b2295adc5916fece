/*
 * Finds planet entities on the factory server, loads one as the current entity for AR tracking,
 * and saves its edited marker options back to the server. Search fills Entities.
 * FetchPlanetEntityData removes the entity's local marker, downloads and unpacks it again through
 * EntityService, makes the entity current both there and here, and reloads the AR marker data.
 * SetCurrentMarkerOptions edits the current entity's options, and SaveOptions posts them. Requests
 * carry factory headers, whose token comes from FactoryOpenIdService.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;
using Matrix.Api;
using Newtonsoft.Json;
using DordeZo.Model;
using UnityEngine;
using UnityEngine.Networking;
using Vuforia;
using Object = UnityEngine.Object;

namespace DordeZo.Services
{
    public class FactoryService
    {
        private PlanetEntity mCurrent;

        public static readonly FactoryService Default = new FactoryService();

        public List<PlanetEntity> Entities { get; private set; }

        public PlanetEntity Current
        {
            get { return mCurrent; }
            set { mCurrent = value; }
        }

        public IEnumerator Search(string query)
        {
            // Entities is cleared first, so it is null while the search runs and stays null if the
            // search fails.
            Entities = null;
            var url = Settings.Default.FactoryUploadDordeZoHost + "/api/entity/find";

            var data = new EntitySearchOptions
            {
                SerialNumber = query
            };

            // SendAsJson replaces the form body with a JSON upload body and sets the content type.
            // AddFactoryHeaders then adds the bearer token if one is already held.
            var http =
                UnityWebRequest.Post(url, "a=b")
                    .SendAsJson(data)
                    .AddFactoryHeaders();
            yield return http.SendWebRequest();

            var result = http.ToApiResponse<PagedResponse<PlanetEntity>>();

            if (result.Status != 200)
            {
                MessageService2.Error("遇到错误：", result.Message);
            }
            else
            {
                Entities = result.Items;
            }
        }

        public IEnumerator FetchPlanetEntityData(PlanetEntity entity)
        {
            // Deleting the local marker first means GetEntityAttachment finds no zip and downloads
            // a fresh copy whenever AttachmentUrl is set.
            yield return EntityService.Default.DeletaEntity(entity);

            // The marker comes from the entity's attachment: download the zip, unpack it beside it.
            yield return EntityService.Default.GetEntityAttachment(entity);
            Zip.UnZip(EntityService.Default.MarkerZipPath(entity.Id), EntityService.Default.MarkerFolderPath(entity.Id));
            
            mCurrent = entity;

            EntityService.Default.SetCurrentEntity(entity);
            ScanViewController.Default._scanTarget = entity.PlanetKey;

            ARManager.Instance.DestroyAllMarkerDataSet();
            
            ARManager.Instance.UpdateModelMarkerById(entity.Id, "moon_OT.xml");
        }

        public string[] GetMarkerNames()
        {
            var markerBehaviours = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();

            // Image-target behaviours are left out, and the name of every other trackable is
            // returned.
            return markerBehaviours
                .Where(i => !(i is ImageTargetBehaviour))
                .Select(i => i.TrackableName)
                .ToArray();
        }

        public void SetupMarker(string name)
        {
            var markerBehaviours = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();

            foreach (var b in markerBehaviours)
            {
                // Every behaviour is switched: the one whose TrackableName equals name is enabled
                // and all others are disabled. If nothing matches, all of them end up disabled.
                b.enabled = b.TrackableName == name;
            }
        }

        private IEnumerator CommitToServer(PlanetEntity entity)
        {
            var url = Settings.Default.FactoryUploadDordeZoHost + "/api/entity/setoptions/" + entity.Id;

            // Options is rewritten from MarkerOptions before posting, so the entity holds the JSON
            // that was sent.
            entity.Options = JsonConvert.SerializeObject(entity.MarkerOptions, Formatting.Indented);

            var data = new Dictionary<string, string>
            {
                {"options", entity.Options},
            };

            var http = UnityWebRequest.Post(url, data).AddFactoryHeaders();

            yield return http.SendWebRequest();

            var result = http.ToApiResponse<ApiResponse>();

            if (result.Status != 200)
            {
                MessageService2.Error("遇到错误：", result.Message);
            }
            else
            {
                MessageService2.Success("保存成功！");
            }
        }

        public void SaveOptions()
        {
            var entity = mCurrent;

            // An entity bound to an account is committed only after the user confirms the dialog.
            // Otherwise the commit starts at once on the main-thread dispatcher.
            if (!string.IsNullOrEmpty(entity.AccountId))
            {
                MessageService2.Confirm("已有用户绑定", "已有用户绑定，保存后会覆盖掉线上数据，请确认都调好了!",
                    () => UnityMainThreadDispatcher.Instance().StartCoroutine(CommitToServer(entity)), null, null, null);
            }
            else
            {
                UnityMainThreadDispatcher.Instance().StartCoroutine(CommitToServer(entity));
            }
        }

        public void SetCurrentMarkerOptions(MarkerOption options)
        {
            if (mCurrent == null) return;

            var opts = mCurrent.MarkerOptions.Options;

            // Follows the same replace-by-name rule as EntityService.SetCurrentMarkerOptions: the
            // first option with this Name is removed and the new one is appended at the end.
            var found = opts.Find(o => o.Name == options.Name);

            if (found == null)
            {
                opts.Add(options);
            }
            else
            {
                opts.Remove(found);
                opts.Add(options);
            }
        }
    }
}
