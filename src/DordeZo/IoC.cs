/*
 * A static registry keyed by type: each registration stores an instance or a creator under
 * typeof(T).FullName, and Get looks up the same key. Registering again under a key replaces the
 * old entry, and when a key has both a singleton and a creator, the singleton wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DordeZo
{
    /// <summary>
    /// 依赖注入
    /// </summary>
    public class IoC
    {
        // 单例容器
        protected static readonly Dictionary<string, object> Singleton = new Dictionary<string, object>();

        // 非单例
        protected static readonly Dictionary<string, Func<object>> Creaters = new Dictionary<string, Func<object>>();

        // 注册函数强制类型转换，实际上可以注册类型的子类
        public static void RegSingleton<T, P>(P instance) where P : T
        {
            var key = typeof(T).FullName;
            Singleton[key] = instance;
        }

        // 注册函数强制类型转换，实际上可以注册类型的子类
        public static void RegSingleton<T>(T instance)
        {
            // T is inferred from the argument's static type, so the key is that declared type, not
            // the runtime type.
            var key = typeof(T).FullName;
            Singleton[key] = instance;
        }

        // 注册函数强制类型转换，实际上可以注册子类的创建者
        public static void Reg<T, P>(Func<P> creater) where P : T
        {
            var key = typeof(T).FullName;
            Creaters[key] = (object)creater as Func<object>;
        }

        // 注册函数强制类型转换，实际上可以注册子类的创建者
        public static void Reg<T>(Func<T> creater)
        {
            var key = typeof(T).FullName;
            Creaters[key] = (object)creater as Func<object>;
        }

        // 获取实例强制类型转换
        public static T Get<T>()
        {
            var key = typeof(T).FullName;
            if (Singleton.ContainsKey(key))
            {
                return (T)Singleton[key];
            }
            else if (Creaters.ContainsKey(key))
            {
                // The creator runs on every Get; casting back to Func<T> relies on delegate
                // variance from the registered Func<P>.
                var creater = (object)Creaters[key] as Func<T>;
                return creater();
            }
            else
            {
                // Any type without a singleton or creator throws here.
                throw new NotImplementedException("The type:" + key + " is not registered");
            }
        }
    }
}
