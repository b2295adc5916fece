// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass, AndroidJNIHelper, AndroidJNI, jvalue
// (Unity engine). The platform is Linux, so there is no Java VM: constructing and disposing work, and a
// call returns default (null, 0, IntPtr.Zero), except the app's own Java members, which do their work
// here: com.cyvevik.api.SystemInterface.GetImageStorePath (the gallery's folder: Pictures under the
// persistent path, created), SendRefreshImageStore (prints its arguments) and the static
// com.cyvevik.lib.constant.ChannelConstants.UmengChannel (Engine.Channel, the channel the host starts
// with). The project calls these without a platform check (UmengBridge page views on every page,
// ChannelBridge, saving images on "Android"), so the others return default instead of throwing.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
#pragma warning disable CS8981
    public struct jvalue
    {
        public IntPtr l;
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal string className { get; }

        const string SystemInterface = "com.cyvevik.api.SystemInterface";

        public void CallStatic(string methodName, params object[] args)
        {
            if (className == SystemInterface && methodName == "SendRefreshImageStore")
                Console.WriteLine("[SystemInterface.SendRefreshImageStore] " + string.Join(", ", args));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == SystemInterface && methodName == "GetImageStorePath")
                return (T)(object)Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Pictures")).FullName;
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.cyvevik.lib.constant.ChannelConstants" && fieldName == "UmengChannel")
                return (T)(object)Engine.Channel;
            return default(T);
        }

        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { return IntPtr.Zero; }
        public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args == null ? 0 : args.Length]; }
    }

    public static class AndroidJNI
    {
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
    }
}
