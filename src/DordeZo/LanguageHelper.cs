using UnityEngine;

namespace DordeZo
{
    /// <summary>
    /// Maps the phone's language to the language names the options, text tables and fonts use.
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// Any Chinese gives "zh-Hans"; every other language gives "en".
        /// </summary>
        public static string SysLangToStr(SystemLanguage lang)
        {
            switch (lang)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "zh-Hans";
                default:
                    return "en";
            }
        }
    }
}
