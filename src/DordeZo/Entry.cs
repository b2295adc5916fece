/*
 * Startup component. Awake adds the main-thread dispatcher and registers each service's Default
 * instance as an IoC singleton, keyed by its static type, so that later IoC.Get calls resolve
 * them. Start only prints geometry for four fixed points.
 */
using System;
using DordeZo.Services;
using UnityEngine;

namespace DordeZo
{
    public class Entry : MonoBehaviour
    {
        void Awake()
        {
            // UnityMainThreadDispatcher无法动态创建
            gameObject.AddComponent<UnityMainThreadDispatcher>();
            // 注册单例
            IoC.RegSingleton(LoggerService.Default);
            IoC.RegSingleton(StorageService.Default);
            IoC.RegSingleton(OpenIdService.Default);
            IoC.RegSingleton(PlanetService.Default);
            IoC.RegSingleton(LocationsService.Default);
            IoC.RegSingleton(ImageService.Default);
            IoC.RegSingleton(Settings.Default);
        }

        void Start()
        {
            var a = new Vector3(199, 203, -41.4f);
            var b = new Vector3(64f, 116f, 3.53f);
            var c = new Vector3(42.9f, 135f, -26.4f);
            var d = new Vector3(66f, 97f, -24.1f);
            // Unit directions from a to b, c and d; the three lengths are pairwise distances among
            // b, c and d, where lab measures b to c.
            var ra = (b - a).normalized;
            var rb = (c - a).normalized;
            var rc = (d - a).normalized;
            var lab = Vector3.Distance(b, c);
            var lbc = Vector3.Distance(c, d);
            var lac = Vector3.Distance(b, d);
            var str = String.Format("\r\nP:  {0}\r\nRa: {1}\r\nRb: {2}\r\nRc: {3}\r\nLab:{4}\r\nLbc:{5}\r\nLac:{6}", a, ra, rb, rc, lab, lbc, lac);
            print(str);
        }
    }
}
