/*
 * Checks the server for a newer Android build when ChannelBridge reports the "Quantum" channel,
 * and offers the user a link to it. The check is a coroutine that calls the update endpoint with
 * the app version. A 404 ends it silently, a 200 shows a confirm dialog whose OK button opens the
 * last-build URL, and any other status is logged.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Matrix.Api;

namespace DordeZo.Services
{
    public class VersionService
    {

        static IEnumerator checkUpdateQuantum()
        {
            var p = new AppPackage();
            // The application version goes into the package so that p.Version can be put into the
            // request URL.
            string version = p.VersionString = Application.version;
            PackageType type = PackageType.Public;
            PackagePlatform platform = PackagePlatform.Android;

            string updateUrl = "{0}/api/lastbuild/{1}-{2}/";
            // The path is "/api/update/<platform>-<type>/<version>", with the platform and type
            // enums written as numbers.
            string url = string.Format("{0}/api/update/{1}-{2}/{3}", DordeZo.Settings.Default.DordeZoHost, (int)platform, (int)type, p.Version);
            var request = UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Get(url));
            yield return request.SendWebRequest();
            var result = UnityWebRequestHelper.ToApiResponse<ItemResponse<AppPackage>>(request);
            if (result.Status == 404)
            {
                yield break;
            }
            if (result.Status == 200)
            {
                var title = TextService.TxtById(70);
                var info = TextService.TxtById(71);
                Action okAction = () =>
                {
                    // The install link is built only when the user presses OK.
                    string installUrl = string.Format(updateUrl, DordeZo.Settings.Default.DordeZoHost, (int)platform, (int)type);
                    Application.OpenURL(installUrl);
                };
                var okTitle = TextService.TxtById(72);
                MessageService2.Confirm(title, info, okAction, ok: okTitle);
            }
            else
            {
                Debug.LogErrorFormat("Check Version Error: [code: {0}, msg: {1}]", result.Status, result.Message);
            }
        }

        public static IEnumerator CheckUpdate()
        {
            var channel = ChannelBridge.ChannelName();
            // Other channels skip the check entirely.
            if(channel == "Quantum")
            {
                yield return checkUpdateQuantum();
            }
        }
    }
}
