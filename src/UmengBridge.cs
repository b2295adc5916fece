using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

public class UmengBridge
{
    private static string UmengBridgeClassName = "com.cyvevik.api.UmengBridge";

    [DllImport("__Internal")]
    private static extern void Umeng_SignIn(string puid, string provider = null);

    [DllImport("__Internal")]
    private static extern void Umeng_SignOut();

    [DllImport("__Internal")]
    private static extern void Umeng_BeginPageView(string page);

    [DllImport("__Internal")]
    private static extern void Umeng_EndPageView(string page);

    [DllImport("__Internal")]
    private static extern void Umeng_Event(string ev);

    [DllImport("__Internal")]
    private static extern void Umeng_EventWithAttrBegin(string ev);

    [DllImport("__Internal")]
    private static extern void Umeng_EventWithAttrPushPair(string ev,string key,string value);
    [DllImport("__Internal")]
    private static extern void Umeng_EventWithAttrEnd(string ev);
    [DllImport("__Internal")]
    private static extern void Umeng_EventWithAttrEndWithCounter(string ev,int counter);

    private static AndroidJavaObject __DictionaryToJavaMap(Dictionary<string, string> dict)
    {
        var __map = new AndroidJavaObject("java.util.HashMap");
        var __put = AndroidJNIHelper.GetMethodID(__map.GetRawClass(), "put",
        "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
        object[] __args = new object[2];
        
        foreach(var kv in dict)
        {
            using (var __key = new AndroidJavaObject("java.lang.String", kv.Key))
            {
                using (var __value = new AndroidJavaObject("java.lang.String", kv.Value))
                {
                    __args[0] = __key;
                    __args[1] = __value;
                    AndroidJNI.CallObjectMethod(__map.GetRawObject(),
                        __put, AndroidJNIHelper.CreateJNIArgArray(__args));
                }
            }
        }

        return __map;
    }

    private static void _Umeng_SignIn(string puid, string provider = null)
    {
        using (AndroidJavaClass UMENG_BRIDGE = new AndroidJavaClass(UmengBridgeClassName))
        {
            if (provider == null)
                UMENG_BRIDGE.CallStatic("SignIn", puid);
            else
                UMENG_BRIDGE.CallStatic("SignIn", puid, provider);
        }

    }

    private static void _Umeng_SignOut()
    {
        using (AndroidJavaClass UMENG_BRIDGE = new AndroidJavaClass(UmengBridgeClassName))
        {
            UMENG_BRIDGE.CallStatic("SignOut");
        }
    }

    private static void _Umeng_BeginPageView(string page)
    {
        using (AndroidJavaClass UMENG_BRIDGE = new AndroidJavaClass(UmengBridgeClassName))
        {
            UMENG_BRIDGE.CallStatic("BeginPageView", page);
        }
    }

    private static void _Umeng_EndPageView(string page)
    {
        using (AndroidJavaClass UMENG_BRIDGE = new AndroidJavaClass(UmengBridgeClassName))
        {
            UMENG_BRIDGE.CallStatic("EndPageView", page);
        }
    }

    private static void _Umeng_Event(string ev)
    {
        using (AndroidJavaClass UMENG_BRIDGE = new AndroidJavaClass(UmengBridgeClassName))
        {
            UMENG_BRIDGE.CallStatic("OnEvent", ev);
        }
    }

    private static void _Umeng_EventWidthAttr(string ev, Dictionary<string, string> dict)
    {
        using (AndroidJavaClass UMENG_BRIDGE = new AndroidJavaClass(UmengBridgeClassName))
        {
            using (var dictMap = __DictionaryToJavaMap(dict))
            {
                UMENG_BRIDGE.CallStatic("OnEventWithAttr", ev, dictMap);
            }
        }
    }

    private static void _Umeng_EventWidthAttrAndCounter(string ev, Dictionary<string, string> dict, int counter)
    {
        using (AndroidJavaClass UMENG_BRIDGE = new AndroidJavaClass(UmengBridgeClassName))
        {
            using (var dictMap = __DictionaryToJavaMap(dict))
            {
                UMENG_BRIDGE.CallStatic("OnEventWithAttrAndCounter", ev, dictMap, counter);
            }
        }
    }

    public static void SignIn(string puid, string provider = null)
    {
#if UNITY_IPHONE
        Umeng_SignIn(puid, provider);
#else
    _Umeng_SignIn(puid, provider);
#endif
    }

    public static void SignOut()
    {
#if UNITY_IPHONE
        Umeng_SignOut();
#else
    _Umeng_SignOut();
#endif

    }

    public static void BeginPageView(string page)
    {

#if UNITY_IPHONE
        Umeng_BeginPageView(page);
#else
    _Umeng_BeginPageView(page);
#endif
    }

    public static void EndPageView(string page)
    {
#if UNITY_IPHONE
        Umeng_EndPageView(page);
#else
    _Umeng_EndPageView(page);
#endif
    }

    public static void Event(string ev)
    {
#if UNITY_IPHONE
        Umeng_Event(ev);
#else
    _Umeng_Event(ev);
#endif
    }

    public static void EventWidthAttr(string ev, Dictionary<string, string> dict)
    {
#if UNITY_IPHONE

#else
        _Umeng_EventWidthAttr(ev, dict);
#endif

    }

    public static void EventWidthAttrAndCounter(string ev, Dictionary<string, string> dict, int counter)
    {
#if UNITY_IPHONE

#else
        _Umeng_EventWidthAttrAndCounter(ev, dict, counter);
#endif
    }

}
