/*
 * Extension methods that add headers and JSON bodies to UnityWebRequest and turn responses into
 * typed objects. AddARHeaders and AddFactoryHeaders attach a bearer token when one is held, plus
 * language and device-id headers. SendAsJson and AsPost shape POST requests. As and ToApiResponse
 * parse the body with Json.NET and report transport, HTTP and parse failures inside ApiResponse
 * objects instead of throwing.
 */
using System;
using System.Text;
using Matrix.Api;
using Newtonsoft.Json;
using DordeZo;
using DordeZo.Services;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;


public static class UnityWebRequestHelper
{
    public static T As<T>(this UnityWebRequest www,T defaultValue = default(T))
    {
        // IsSubclassOf is false for ApiResponse itself, so As<ApiResponse> skips this branch and
        // tries to parse the body. Only derived types get a failure object here, for example
        // Status 404 with the request's error text.
        if (!string.IsNullOrEmpty(www.error) || 400 <= www.responseCode)
        {
            if (typeof(T).IsSubclassOf(typeof(ApiResponse)))
            {
                var failure = (ApiResponse) Activator.CreateInstance(typeof(T));
                failure.Message = www.error;
                failure.Status = (int) www.responseCode;
                return (T) (object) failure;
            }
        }

        var response = www.downloadHandler.text;

        try
        {
            var result = JsonConvert.DeserializeObject<T>(response);
            return result;
        }
        catch (Exception e)
        {
            if (typeof(T).IsSubclassOf(typeof(ApiResponse)))
            {
                var failure = (ApiResponse) Activator.CreateInstance(typeof(T));
                failure.Message = e.Message;
                failure.Status = 500;
                return (T) (object) failure;
            }
        }

        // This line is reached only when parsing threw and T does not derive from ApiResponse.
        return defaultValue;
    }

    public static T ToApiResponse<T>(this UnityWebRequest www) where T : ApiResponse, new()
    {
        if (!string.IsNullOrEmpty(www.error) || 400 <= www.responseCode)
        {
            // Error text or a status of 400 or higher returns a fresh T without reading the body.
            // A body that fails to parse is reported below as Status 500 with the exception
            // message.
            return new T {Message = www.error, Status = (int) www.responseCode};
        }

        var response = www.downloadHandler.text;

        try
        {
            var result = JsonConvert.DeserializeObject<T>(response);
            return result;
        }
        catch (Exception e)
        {
            return new T {Message = e.Message, Status = 500};
        }
    }

    public static UnityWebRequest AddARHeaders(this UnityWebRequest request, bool authorization = true)
    {
        var openIdService = IoC.Get<OpenIdService>();
        var accessToken = (string) null;

        if (openIdService.AppTokens.Value != null)
        {
            accessToken = openIdService.AppTokens.Value.AccessToken;
        }

        if (accessToken != null)
        {
            request.SetRequestHeader("Authorization", "Bearer " + accessToken);
        }
        
        request.SetRequestHeader("Accept-Language", OptionsService.Default.Language);
        request.SetRequestHeader("mx-device-id",DeviceIDManager.GetDeviceID());

        return request;
    }

    public static UnityWebRequest AddFactoryHeaders(this UnityWebRequest request)
    {
        var accessToken = (string) null;

        // Reading FactoryTokens starts a token fetch when none is held, so a request built before
        // the token arrives goes out without an Authorization header.
        if (FactoryOpenIdService.Default.FactoryTokens.Value != null)
        {
            accessToken = FactoryOpenIdService.Default.FactoryTokens.Value.AccessToken;
        }

        if (accessToken != null)
        {
            request.SetRequestHeader("Authorization", "Bearer " + accessToken);
        }
        
        request.SetRequestHeader("Accept-Language", "zh");
        request.SetRequestHeader("mx-device-id",DeviceIDManager.GetDeviceID());

        return request;
    }

    public static UnityWebRequest AsPost(this UnityWebRequest request)
    {
        request.method = "POST";
        // A buffer is supplied when none is set, so the response body can be read through
        // downloadHandler.text.
        if (request.downloadHandler == null)
        {
            request.downloadHandler = new DownloadHandlerBuffer();
        }
        return request;
    }

    public static UnityWebRequest AsGet(this UnityWebRequest request)
    {
        request.method = "GET";
        return request;
    }

    public static UnityWebRequest SendAsJson(this UnityWebRequest request, string body)
    {
        request.method = "POST";
        // The string is sent as UTF-8 bytes and replaces any upload handler already on the
        // request.
        var bodyRaw = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));

        request.uploadHandler = bodyRaw;
        request.SetRequestHeader("Content-Type", "application/json"); 

        return request;
    }

    public static UnityWebRequest SendAsJson(this UnityWebRequest request, object data)
    {
        var body = JsonConvert.SerializeObject(data);
        return SendAsJson(request, body);
    }
}
