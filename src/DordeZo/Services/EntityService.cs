/*
 * Manages the current planet entity and its marker files on disk. CurrentEntity is the shared
 * selection. The selected entity's marker options are edited in memory with
 * SetCurrentMarkerOptions, then posted with CommitOptions, whose outcome ends up in
 * CommitOptionState. Each entity's marker lives in a folder supplied by StorageService, with the
 * archive at marker.zip inside it. GetEntityAttachment downloads that archive while updating
 * DownloadState, DownloadProgress and CurrentWebRequest, and DeletaEntity clears the selection and
 * removes the files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using DordeZo.Model;
using UniRx;
using Newtonsoft.Json;
using Object = System.Object;
using UnityEngine;
using UnityEngine.Networking;
using Matrix.Api;

namespace DordeZo.Services
{
    public class EntityService
    {
        public static readonly EntityService Default = new EntityService();

        private LoggerService logger;
        private PlanetService planets;
        private StorageService storage;
        /// <summary>
        /// Setting Value notifies UniRx subscribers at once, and setting the same value again sends
        /// no notification.
        /// </summary>
        public ReactiveProperty<PlanetEntity> CurrentEntity;

        /// <summary>
        /// Holds the progress of the running attachment download from 0 to 1, updated once per
        /// frame.
        /// </summary>
        public ReactiveProperty<float> DownloadProgress = new ReactiveProperty<float>(0);

        private EntityService()
        {
            CommitOptionState = ServiceState.None;
            DownloadState = ServiceState.None;
            logger = LoggerService.Default;
            planets = PlanetService.Default;
            storage = StorageService.Default;

            CurrentEntity = new ReactiveProperty<PlanetEntity>();
        }

        public UnityWebRequest CurrentWebRequest { get; private set; }

        public ServiceState CommitOptionState { get; private set; }

        private IEnumerator CommitToServer( PlanetEntity entity)
        {
            CommitOptionState = ServiceState.Waiting;

            var url = Settings.Default.DordeZoHost + "/api/entity/setoptions/" + entity.Id;

            // Options is refreshed from MarkerOptions before sending, so the entity keeps the
            // exact JSON that was posted.
            entity.Options = JsonConvert.SerializeObject(entity.MarkerOptions,Formatting.Indented);

            var data = new Dictionary<string, string>
            {
                {"options", entity.Options},
            };

            var http = UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Post(url, data));

            yield return http.SendWebRequest();

            var result = http.ToApiResponse<ApiResponse>();

            // ToApiResponse turns network and HTTP errors into a non-200 Status, so this single
            // check covers those errors as well as a failure reported by the server.
            if (result.Status != 200)
            {
                CommitOptionState = ServiceState.Failed;

                Debug.LogErrorFormat("Commit options error: [code: {0}, msg: {1}]", result.Status, result.Message);

                MessageService2.Error(TextService.TxtById(61), result.Message);
            }
            else
            {
                CommitOptionState = ServiceState.Succeed;
                MessageService2.Success(TextService.TxtById(62));
            }
        }

        public IEnumerator CommitOptions()
        {
            var entity = CurrentEntity.Value;
            yield return CommitToServer(entity);
        }

        public void SetCurrentMarkerOptions(MarkerOption options)
        {
            var entity = CurrentEntity.Value;

            if (entity == null) return;

            // A new option replaces any existing option with the same Name. The first match is
            // removed and the new option is appended, so the replacement moves to the end. For
            // example, [A, B, C] given a new B becomes [A, C, B].
            var opts = entity.MarkerOptions.Options;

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

        public void SetCurrentEntity(PlanetEntity entity)
        {
            CurrentEntity.Value = entity;
        }

        public IEnumerator DeletaEntity(PlanetEntity entity)
        {
            SetCurrentEntity(null);
            // File deletion waits until the end of the frame, after CurrentEntity has been cleared
            // and its subscribers notified.
            yield return new WaitForEndOfFrame();
            DeleteMarkerById(entity.Id);
        }

        public void DeleteMarkerById(string id)
        {
            var markerZipPath = MarkerZipPath(id);

            if (File.Exists(markerZipPath))
            {
                File.Delete(markerZipPath);
            }

            var folder = MarkerFolderPath(id);

            if (Directory.Exists(folder))
            {
                // The recursive delete also removes any unpacked files left in the folder.
                Directory.Delete(folder, true);
            }
        }

        public string MarkerFolderPath(string id)
        {
            return storage.GetLocalPath(id);
        }

        public void GenerateMarkerFolder(string id)
        {
            // Creating the zip's parent directory is the same as creating the marker folder
            // itself.
            var markerZip = MarkerZipPath(id);
            var fi = new FileInfo(markerZip);

            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }
        }

        public string MarkerZipPath(string id)
        {
            var folderPath = MarkerFolderPath(id);
            var markerZip = Path.Combine(folderPath, "marker.zip");
            return markerZip;
        }

        public bool HasMarker(PlanetEntity entity)
        {
            //四个环境AR的key（earth/mars/moon/solar:ar）不需要路径、从本地预设拿marker资源，要优先判断
            if (PlanetKeys.IsImage(entity.PlanetKey))
            {
                return true;
            }

            if (PlanetKeys.IsEnvAR(entity.PlanetKey))
            {
                return true;
            }

            // Any other entity counts as having a marker only once its marker.zip exists. An
            // unpacked folder alone is not enough.
            var myMarkerZipPath = MarkerZipPath(entity.Id);

            return File.Exists(myMarkerZipPath);
        }

        public void WriteMarkerToFile(string id, byte[] data)
        {
            var zipPath = MarkerZipPath(id);

            var fi = new FileInfo(zipPath);

            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }

            File.WriteAllBytes(zipPath, data);
        }

        public void WriteMarkerToFile(PlanetEntity entity, byte[] data)
        {
            WriteMarkerToFile(entity.Id, data);
        }

        public IEnumerator GetEntityAttachment(PlanetEntity entity)
        {
            var markerZip = MarkerZipPath(entity.Id);

            // An existing zip is kept as it is, so an archive is only fetched again after
            // DeleteMarkerById has removed it.
            if (File.Exists(markerZip) || string.IsNullOrEmpty(entity.AttachmentUrl))
            {
                yield break;
            }

            // Only one download is tracked at a time, so a previous request that is still running
            // is aborted first.
            if (CurrentWebRequest != null)
            {
                if (!CurrentWebRequest.isDone)
                    CurrentWebRequest.Abort();
                CurrentWebRequest = null;
            }

            yield return DownloadEntityAttachment(entity.AttachmentUrl, markerZip);
        }

        public ServiceState DownloadState { get; private set; }

        private IEnumerator DownloadEntityAttachment(string url, string path)
        {
            DownloadState = ServiceState.Waiting;

            var req = UnityWebRequest.Get(url);

            CurrentWebRequest = req;

            // The request is started without yielding on it, so the WaitUntil below can copy
            // downloadProgress into DownloadProgress every frame until isDone.
            req.SendWebRequest();

            yield return new WaitUntil(() =>
            {
                var p = req.downloadProgress;
                DownloadProgress.Value = p;
                return req.isDone;
            });

            // On failure no file is written and DownloadState stays Failed.
            if (req.isNetworkError || req.isHttpError)
            {
                DownloadState = ServiceState.Failed;
                Debug.LogErrorFormat("Error while downloading marker: " + url + " [msg: {0}]", req.error);
                yield break;
            }

            var data = req.downloadHandler.data;

            var info = new FileInfo(path);

            if (!info.Directory.Exists)
            {
                info.Directory.Create();
            }

            // Overwrites any file at path with the whole response body, which is held in memory.
            File.WriteAllBytes(path, data);

            DownloadState = ServiceState.Succeed;
        }
    }
}
