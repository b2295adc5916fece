/*
 * Keeps one process-wide key-to-object store in a static dictionary that all callers share.
 */
using System;
using System.Collections.Generic;

namespace DordeZo
{
    public class CacheService
    {
        private static readonly Dictionary<string, object> cacheDic = new Dictionary<string, object>();

        public CacheService()
        {
        }

        public static void Cache(string key,object value)
        {
            cacheDic[key] = value;
        }

        public static T Get<T>(string key, Func<T> getter)
        {
            // The getter runs only when the key is absent. Its result is stored even when it is
            // null, so later calls return the stored value without calling the getter again.
            if (!cacheDic.ContainsKey(key))
            {
                var value = getter();
                cacheDic[key] = value;
            }

            return (T) cacheDic[key];
        }

        public static T Get<T>(string key,T defaultValue = default(T))
        {
            if (!cacheDic.ContainsKey(key)) return defaultValue;
            
                return (T) cacheDic[key];
     
        }
    }
}
