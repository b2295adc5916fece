/*
 * Fetches textures over HTTP with UnityWebRequest and keeps a disk cache under Temp/Images/
 * through StorageService. GetTextureFrom maps a URL to a cache path and loads the local copy when
 * one exists. Otherwise it downloads the image, saves it as JPG bytes and records the path in a
 * persisted list. LoadFileList restores that list, or rebuilds it by scanning the cache folder,
 * and then deletes files last accessed more than 30 days ago, one entry per frame. Until
 * LoadFileList has run, fileList is null and new downloads are not recorded.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using DordeZo.Model;
using ICSharpCode.SharpZipLib.Zip;

namespace DordeZo.Services{
	public class ImageService{
		public static readonly ImageService Default = new ImageService ();

		private StorageService storage;
		private LoggerService logger;
        private const string ImageCacheFolder = "Temp/Images/";

        public ImageService(){
            storage = StorageService.Default;
			logger = LoggerService.Default;
        }

		private List<string> fileList;
        private const string ListFileName = "templist";

		/// <summary>
		/// The saved list is preferred; the folder is scanned only when no list has been stored.
		/// </summary>
		public IEnumerator LoadFileList() {
			fileList = storage.Get<List<string>>(ListFileName);
			if(fileList == null) {
				walkAllFile();
			}
			yield return removeOldImage();
		}

		/// <summary>
		/// Walks a copy backwards so RemoveAt(i) never shifts entries that are still to be visited.
		/// The pruned list is saved once at the end.
		/// </summary>
		private IEnumerator removeOldImage() {
			string[] files = fileList.ToArray();
			for(int i = files.Length - 1; i >= 0; i --) {
				string filepath = storage.GetLocalPath(files[i], false);
				var time = File.GetLastAccessTime(filepath);
				var delta = System.DateTime.Now - time;
				// Days counts whole days, so a file must be at least 31 full days old to be
				// removed.
				if(delta.Days > 30) {
					if(File.Exists(filepath)) {
						File.Delete(filepath);
					}
					fileList.RemoveAt(i);
				}
				yield return new WaitForEndOfFrame();
			}
			storage.Save(ListFileName, fileList);
		}

		private void walkAllFile() {
			string imageCacheFolder = storage.GetLocalPath(ImageCacheFolder, false);
			string[] files = null;
			if(Directory.Exists(imageCacheFolder)){
				files = Directory.GetFiles(imageCacheFolder, "*", SearchOption.AllDirectories);
			}
			fileList = files == null ? new List<string>() : new List<string>(files);
		}

        public bool HasCacheFor(string url) {
            string fileName = GetCachePath(url);
            return storage.ExistFile(fileName);
        }

        public string GetCachePath(string url) {
		  	string urlstr = WWW.UnEscapeURL(url);
		  	urlstr = urlstr.Replace (":/", string.Empty)
		    	.Replace("?", "_")
		    	.Replace ("&", "_");

            string fileName = ImageCacheFolder + urlstr;
            return fileName;
        }

      	public Work<Texture2D> GetTextureFrom(string url, bool forceRefresh = false, bool dontCache = false) {
        	if (string.IsNullOrEmpty(url)) {
          		return Work.FromError<Texture2D>("Url is null");
        	}

        	var fullPath = GetCachePath(url);

        	Work<Texture2D> ret = null;
        	if (!forceRefresh && storage.ExistFile(fullPath)) {
          		ret = DownloadImage(storage.GetLocalPath(fullPath, true));
        	} else {
          		ret = DownloadImage(url).Then((Work<Texture2D> data) => {
                  	logger.LogMessage(System.DateTime.Now.Ticks.ToString());
                  	// A failed download yields a blank 1×1 texture and is not cached.
                  	if (data.HasError) {
                    	return new Texture2D(1, 1);
                  	}

                  	// dontCache skips both the disk write and the list update.
                  	if (!dontCache) {
                    	storage.SaveFile(fullPath, data.Item.EncodeToJPG());
                   		if(fileList != null) {
							fileList.Add(fullPath);
							storage.Save(ListFileName, fileList);
						}
                  	}

				  	return data.Item;
                });
        	}

        	return ret;
      	}

      	/// <summary>
      	/// Returns the deferred Work at once; the coroutine runs on the dispatcher's object and
      	/// resolves or rejects it later.
      	/// </summary>
      	public Work<Texture2D> DownloadImage(string url) {
        	var task = Work.Defer<Texture2D>();
        	UnityMainThreadDispatcher.Instance().StartCoroutine(LoadImageWithWWW(url, task));
        	return task;
      	}

		private IEnumerator LoadImageWithWWW(string url, Work<Texture2D> task) {
			DownloadHandlerTexture textureHandler = new DownloadHandlerTexture(true);
			UnityWebRequest http = UnityWebRequest.Get(url);
			http.downloadHandler = textureHandler;
			yield return http.SendWebRequest();
			if(!(http.isNetworkError || http.isHttpError)) {
				// A canceled task is not resolved on success, but a failure rejects it regardless
				// of cancellation.
				if (!task.IsCanceled) {
					task.Resolve(textureHandler.texture);
				}
			}
			else {
				task.Reject(new Exception(http.error));
			}
		}
    }
}
