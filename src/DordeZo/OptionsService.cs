/*
 * Keeps the music switch and the language in memory and stores them through StorageService under
 * the "Options" key. Load must run as a coroutine to read the saved values. Until then Language is
 * "zh-Hans" and MusicOpt is false. Each setter writes both values back through a coroutine on the
 * main-thread dispatcher, and LoadState and SaveState move from Waiting to Succeed.
 */
using System.Collections;
using UnityEngine;

namespace DordeZo
{
	/// <summary>
	/// 负责手机本地设置相关的操作
	/// </summary>
	class OptionsService
    {
        private const string OptionsFile = "Options";
        private static OptionsService _instance;

        private OptionsService()
        {
            Language = "zh-Hans";
        }

        /// <summary>
        /// Created on first access.
        /// </summary>
        public static OptionsService Default => _instance ?? (_instance = new OptionsService());
		
        public DordeZo.Services.ServiceState LoadState { get; private set; }
        public DordeZo.Services.ServiceState SaveState { get; private set; }

        public bool MusicOpt { get; private set; }

        public string Language { get; private set; }

        /// <summary>
        /// Raised from SetMusicOpt and again after loading, so listeners also get the value that
        /// was loaded.
        /// </summary>
        public System.Action<bool> OnMusicSetChange;
		
        public IEnumerator Load()
        {
            LoadState = DordeZo.Services.ServiceState.Waiting;
            yield return LoadFromFile();
        }

        public void SetMusicOpt(bool on)
        {
            MusicOpt = on;
			// Listeners are notified before the save starts.
			OnMusicSetChange?.Invoke(MusicOpt);
            saveToFile();
        }

        public void SetLanguage(string lang)
        {
            Language = lang;
            saveToFile();
        }

        private void saveToFile()
        {
            SaveState = DordeZo.Services.ServiceState.Waiting;
            // Both current values are captured together, so changing one setting also rewrites the
            // other.
            Option options = new Option()
			{
				music = MusicOpt,
				language = Language,
			};
            UnityMainThreadDispatcher.Instance()
                              .StartCoroutine(SaveToFile(options));
        }

        /// <summary>
        /// The save runs on the coroutine's first step, and Succeed is set straight after it
        /// without checking any result.
        /// </summary>
        private IEnumerator SaveToFile(Option val)
        {
            Services.StorageService.Default.Save<Option>(OptionsFile, val);
            SaveState = Services.ServiceState.Succeed;
            yield return null;
        }
		
        private IEnumerator LoadFromFile()
        {
            var option = Services.StorageService.Default.Get<Option>(OptionsFile);
            // With nothing stored, music takes the Option default of true and the language is
            // mapped from the system language.
            if (option == null)
            {
                option = new Option
                {
                    language = LanguageHelper.SysLangToStr(Application.systemLanguage)
                };
            }
            MusicOpt = option.music;
            Language = option.language;
            LoadState = DordeZo.Services.ServiceState.Succeed;
            OnMusicSetChange?.Invoke(MusicOpt);
            yield return null;
        }


        #region 子类定义
        /// <summary>
        /// Field defaults used whenever a fresh Option is built.
        /// </summary>
        private class Option
		{
		    public bool music = true;
		    public string language = "zh-Hans";
		}
		#endregion
	}
}
