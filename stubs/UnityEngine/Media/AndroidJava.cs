// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass, AndroidJNIHelper, AndroidJNI, jvalue
// (Unity engine). The platform is Linux, so there is no Java VM: constructing and disposing work, every
// call does nothing and returns default (null, 0, IntPtr.Zero). The project calls these without a
// platform check (UmengBridge page views on every page, ChannelBridge, saving images on "Android"), so
// they return default instead of throwing, letting those pages run on.
using System;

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

        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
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
