/*
 * Obtains and holds an app access token for factory requests, using the OpenID values from
 * Settings. Reading FactoryTokens starts a fetch on the main-thread dispatcher when no token is
 * held and no fetch is under way. GetFactoryToken makes up to five CreateAppToken attempts and
 * stops at the first one that stores a token. The token reaches callers through the reactive
 * property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Matrix.Api;
using UnityEngine;
using UnityEngine.Networking;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using UniRx;
using Object = UnityEngine.Object;

namespace DordeZo.Services
{
    public class FactoryOpenIdService
    {
        public static readonly FactoryOpenIdService Default = new FactoryOpenIdService();
        /// <summary>
        /// This flag is cleared when a fetch ends, so after a failed fetch the getter can start
        /// another fetch.
        /// </summary>
        private bool mCreatingTokenStarted;
        protected ReactiveProperty<OpenIdTokenResult> mFactoryTokens;
        protected static string OpenIdHost { get; set; }

        public FactoryOpenIdService()
        {
            mFactoryTokens = new ReactiveProperty<OpenIdTokenResult>();
        }

        public ReactiveProperty<OpenIdTokenResult> FactoryTokens
        {
            get
            {
                // The property is returned at once, before any token arrives, so callers subscribe
                // to it or check Value later.
                if (mFactoryTokens.Value == null && !mCreatingTokenStarted)
                {
                    var dispatcher = UnityMainThreadDispatcher.Instance();

                    dispatcher.StartCoroutine(GetFactoryToken());
                }

                return mFactoryTokens;
            }
            protected set { mFactoryTokens = value; }
        }


        public IEnumerator GetFactoryToken()
        {
            if (mCreatingTokenStarted)
            {
                // A second caller waits for the first fetch to store a token or to end.
                yield return new WaitUntil(() => mFactoryTokens.Value != null || !mCreatingTokenStarted);
                yield break;
            }

            mCreatingTokenStarted = true;

            // The loop stops after the first success or after five attempts (retry 0 to 4). A
            // failed attempt leaves Value null, so the loop continues.
            for (var retry = 0; mFactoryTokens.Value == null && retry < 5; retry++)
            {
                yield return CreateAppToken();
            }

            mCreatingTokenStarted = false;
        }


        private IEnumerator CreateAppToken()
        {
            var openIdSettings = Settings.Default.FactoryOpenIdSettings;

            var data = new Dictionary<string, string>
            {
                {"grant_type", openIdSettings.GrantType},
                {"scope", openIdSettings.Scope},
                {"client_id", openIdSettings.ClientId},
                {"client_secret", openIdSettings.ClientSecret}
            };

            var request = UnityWebRequest.Post(GetTokenEndPoint(), data).AddFactoryHeaders();

            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                LoggerService.Error("Error while getting app token", new Exception(request.error));
                mFactoryTokens.Value = null;
                yield break;
            }

            var tokens = request.As<OpenIdTokenResult>();
            // CreateTime is stamped with the device's local time at the moment the token is
            // received.
            tokens.CreateTime = DateTime.Now;
            mFactoryTokens.Value = tokens;

            LoggerService.Log("Got App Token");
        }

        protected string GetTokenEndPoint()
        {
            // The host is read from Settings once and then kept in a static property that every
            // instance shares.
            if (OpenIdHost == null)
            {
                OpenIdHost = Settings.Default.OpenIdHost;
            }

            return OpenIdHost + "/connect/token";
        }
    }
}
