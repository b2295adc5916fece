/*
 * Downloads a marker image for a display object and saves it to the device's photo storage.
 * SaveImageMarker builds the URL from the resource API, the lowercased language and a folder
 * chosen from the object's key, then starts a cached download through ImageService. It then
 * attaches a platform-specific completion handler that closes the UIProgress page and either hands
 * the cached file to the iOS photo album or copies it into the Android image store. Results are
 * reported through OnDownloadSucceed or OnDownloadFailed.
 */
using UnityEngine;
using DordeZo.Model;

namespace DordeZo.Services{
	public class ImageMarkerService
	{
		private static ImageMarkerService _instance;

		public static ImageMarkerService Default{
			get{
				if(_instance == null){
					_instance = new ImageMarkerService ();
				}

				return _instance;
			}
		}

		private ImageMarkerService(){
		}
		
		/// <summary>
		/// Example: an object whose key is "imgMoon", with language "EN", gives ResourceApi +
		/// "/en/marker/moon.jpg". Every other key uses "cassini".
		/// </summary>
		public string Url(string planetKey){
			ArDisplayObjectData data = ArDisplayObjectService.GetDataByKey(planetKey);
			string folder = "cassini";
			if(data.key == "imgMoon") {
				folder = "moon";
			}

            return Settings.Default.ResourceApi + "/" + OptionsService.Default.Language.ToLower() + "/marker/" + folder + ".jpg";
        }

        /// <summary>
        /// Holds only the latest download; each SaveImageMarker call replaces it before a handler
        /// is attached.
        /// </summary>
        private Work<Texture2D> _DownloadWork;
        public delegate void DownloadEventDelegate();
        public event DownloadEventDelegate OnDownloadSucceed;
        public event DownloadEventDelegate OnDownloadFailed;

        private void saveToIOS(string planetKey) {

            _DownloadWork.EndWith((Work<Texture2D> res) => {
                TTUIPage.ClosePage<UIProgress>();
                if (res.HasError) {
                    failed();
                    return;
                }
                // Reads the file at the cache path ImageService uses for this URL rather than the
                // decoded texture.
                string path = StorageService.Default.GetLocalPath(ImageService.Default.GetCachePath(Url(planetKey)), false);
                IOSAlbumCamera.iosSaveImageToPhotosAlbum(path);
                success();
            });
        }

        private void saveToAndroid(string planetKey) {
            
            _DownloadWork.EndWith((Work<Texture2D> res) => {
                TTUIPage.ClosePage<UIProgress>();
                if (res.HasError) {
                    failed();
                    return;
                }
                ArDisplayObjectData data = ArDisplayObjectService.GetDataByKey(planetKey);
                // Uses the same moon/cassini choice as Url, so saving again overwrites the earlier
                // copy because File.Copy is called with overwrite true.
                string filename = "cassini.jpg";
                if(data.key == "imgMoon") {
                    filename = "moon.jpg";
                }
                
                // Asks the Java side for the target folder, copies the cached file there, then
                // passes the new path and two label strings to SendRefreshImageStore.
                using(AndroidJavaClass android = new AndroidJavaClass("com.mr4iot.api.SystemInterface")){
                    string saveImageStoreFolder = android.CallStatic<string>("GetImageStorePath");
                    string local = StorageService.Default.GetLocalPath(ImageService.Default.GetCachePath(Url(planetKey)), false);
                    
                    string imageStoreFile = System.IO.Path.Combine(saveImageStoreFolder, filename);
                    System.IO.File.Copy(local, imageStoreFile, true);
                    android.CallStatic("SendRefreshImageStore", imageStoreFile, "Lunar", "DrariLor Lunar");
                    success();
                }

            });
        }

        /// <summary>
        /// Both raisers check for null because the events may have no subscribers.
        /// </summary>
        private void failed() {
            if(OnDownloadFailed != null) {
                OnDownloadFailed();
            }
        }

        private void success() {
            if(OnDownloadSucceed != null) {
                OnDownloadSucceed();
            }
        }

        /// <summary>
        /// The download starts before a handler is attached. Every platform other than iPhone takes
        /// the Android path.
        /// </summary>
        public void SaveImageMarker(string planetKey) {
            _DownloadWork = ImageService.Default.GetTextureFrom(Url(planetKey), false, false);
			
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                saveToIOS(planetKey);
            } else {
                saveToAndroid(planetKey);
            }
        }
    }
}
