/*
 * A lazily created singleton that plays a help video full screen from a URL built from the
 * resource API, the lowercased current language and a target name.
 */
using System;
using UnityEngine;

namespace DordeZo
{
    public class MovieService
    {
        private static MovieService _instance;

        private MovieService()
        {
        }

        public static MovieService Default
        {
            get
            {
                if (_instance == null)
                    _instance = new MovieService();
                return _instance;
            }
        }

        /// <summary>
        /// Example: ResourceApi R with language "zh-Hans" gives "R/zh-hans/video/{0}.mp4", and the
        /// target name fills {0}.
        /// </summary>
        private string HelpMovieUrlFormat 
            => Settings.Default.ResourceApi+"/"+OptionsService.Default.Language.ToLower()+"/video/{0}.mp4";

        public void PlayHelpMovieFullScreen(string target)
        {
            var transUrl = string.Format(HelpMovieUrlFormat, target);

            // Plays on a black background with full controls and aspect-fit scaling.
            Handheld.PlayFullScreenMovie(transUrl, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }
    }
}
