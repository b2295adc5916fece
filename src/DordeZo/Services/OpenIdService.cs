/*
 * Gets an app access token from the OpenID token endpoint, using client credentials from Settings,
 * and publishes it through the reactive AppTokens property. CreateAppToken sets TokenState to
 * Waiting, posts the form, and ends in Succeed with a time-stamped token or in Failed with the
 * value cleared. GetAppTokenForce waits for a request already in flight and returns at once if one
 * has succeeded. Otherwise it retries every five seconds until a request succeeds. TokenRenewForce
 * resets the state to force a fresh fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Matrix.Api;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace DordeZo.Services
{
	/// <summary>
	/// 负责获取OpenId
	/// </summary>
	public class OpenIdService
    {
        public static readonly OpenIdService Default = new OpenIdService();

        /// <summary>
        /// Subscribers see each new token; a null value means no token is held.
        /// </summary>
        protected ReactiveProperty<OpenIdTokenResult> mAppTokens;

        public OpenIdService()
        {
            TokenState = ServiceState.None;
            mAppTokens = new ReactiveProperty<OpenIdTokenResult>();
        }

        protected static string OpenIdHost => Settings.Default.OpenIdHost + "/connect/token";

        public ServiceState TokenState { get; private set; }

        public ReactiveProperty<OpenIdTokenResult> AppTokens
        {
            get { return mAppTokens; }
            protected set { mAppTokens = value; }
        }


        public IEnumerator GetAppTokenForce()
        {
            // Waiting first keeps two callers from sending overlapping token requests.
            yield return new WaitUntil(() => TokenState != ServiceState.Waiting);
            if (TokenState == ServiceState.Succeed) yield break;

            yield return CreateAppToken();
            // There is no retry limit; this loops for as long as requests keep failing.
            while (TokenState != ServiceState.Succeed)
            {
				yield return new WaitForSeconds(5);
                yield return CreateAppToken();
            }
        }

        public IEnumerator TokenRenewForce()
        {
            // Resetting to None skips the Succeed shortcut, so a new token is requested.
            TokenState = ServiceState.None;
            yield return GetAppTokenForce();
        }

        public bool CheckAppToken()
        {
            return !(AppTokens.Value == null);
        }

        private IEnumerator CreateAppToken()
        {
            TokenState = ServiceState.Waiting;


            var settings = Settings.Default.OpenIdSettings;
            // Client-credentials form fields, all taken from the OpenID settings.
            var data = new Dictionary<string, string>
            {
                {"grant_type", settings.GrantType},
                {"scope", settings.Scope},
                {"client_id", settings.ClientId},
                {"client_secret", settings.ClientSecret}
            };

            var request = UnityWebRequestHelper.AddARHeaders(UnityWebRequest.Post(OpenIdHost, data), false);

            yield return request.SendWebRequest();

			if (request.isNetworkError || request.isHttpError)
            {
                TokenState = ServiceState.Failed;
                Debug.LogErrorFormat("Error while getting app token [code: {0}, msg: {1}, device: {2}]",
                    request.responseCode, request.error, DeviceIDManager.GetDeviceID());
                mAppTokens.Value = null;
                yield break;
            }

            var tokens = UnityWebRequestHelper.As<OpenIdTokenResult>(request);
            // The token is stamped with the local time at which it was received.
            tokens.CreateTime = DateTime.Now;
            mAppTokens.Value = tokens;
            TokenState = ServiceState.Succeed;
        }

        public bool IsExpired()
        {
            return !AppTokens.Value.NotExpires;
        }
    }
}
