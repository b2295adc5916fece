/*
 * Static helpers for the planet selection screens. They map a list slot to a planet entity and
 * toggle the main camera. The GoToScan coroutine makes the target current, loads its scene bundle,
 * swaps the previously shown scene objects for the new ones, then opens the scan view behind a
 * transition. lastSceneObjs and lastLoader persist across calls so the swap only happens when the
 * loader changes.
 */
using System.Collections.Generic;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class ProductListHelper
{
    private static Object[] lastSceneObjs = null;
    private static AssetLoader2 lastLoader = null;

    public static List<PlanetEntity> VirtualEntityList = new List<PlanetEntity>();

    public static GameObject mainCameraObj;
    
    /// <summary>
    /// Slots below the MyPlanets count map to planets in reverse order; later slots map to
    /// VirtualEntityList. With 3 planets, slot 0 returns myPlanets[2] and slot 3 returns
    /// VirtualEntityList[0].
    /// </summary>
    public static PlanetEntity EntityByIndex(int index)
    {
        var myPlanets = PlanetService.Default.MyPlanets;
        var myPlanetsCount = myPlanets.Count;
        if (index < myPlanetsCount)
        {
            return myPlanets[myPlanetsCount - 1 - index];
        }
        else
        {
            return VirtualEntityList[index - myPlanetsCount];
        }
    }

    public static void ShowSelectScene()
    {
        mainCameraObj.GetComponent<Camera>().enabled = false;
        ARManager.Instance.DestroyAllMarkerDataSet();
    }
    public static void HideSelectScene()
    {
        mainCameraObj.GetComponent<Camera>().enabled = true;
    }

    /// <summary>
    /// 这里需要进行预加载逻辑，但是如果当时是在加载界面的情况下，是要等待完成才能进入扫描环节（进入AR加载界面）
    /// </summary>
    public static IEnumerator GoToScan(PlanetEntity target)
    {
        EntityService.Default.SetCurrentEntity(target);
        FactoryService.Default.Current = target;

        var data = ArDisplayObjectService.GetDataByKey(target.PlanetKey);

        AssetLoader2 loader = AssetsLoadManager2.Default.GetAssetLoader(target.Id, data.scene_bundle);

        if (loader != null)
        {
            // Requesting the same loader again skips loading and swapping; the transition below
            // still runs.
            if (lastLoader != loader)
            {
                yield return loader.LoadAssets();

                //预先加载这些场景资源
                Object[] objs = loader.Assets;
                // Hides every object from the previous scene, and destroys them as well when the
                // previous loader was a preload.
                for (int i = 0; lastSceneObjs != null && i < lastSceneObjs.Length; i++)
                {
                    GameObject go = lastSceneObjs[i] as GameObject;
                    go.SetActive(false);
                    if (lastLoader.IsPreLoad)
                        Object.Destroy(go);
                }
                if (lastLoader != null)
                {
                    if (lastLoader.IsPreLoad)
                        lastLoader.Reset();
                }
                
                
                // Activates only the loaded objects that carry an ARSceneComponentBase; each asset
                // is assumed to be a GameObject.
                for (int i = 0; i < objs.Length; i++)
                {
                    GameObject go = objs[i] as GameObject;
                    //一定是预加载的
                    ARSceneComponentBase c = go.GetComponent<ARSceneComponentBase>();

                    if (c != null)
                    {
                        go.SetActive(true);
                    }
                }
                lastSceneObjs = objs;
                lastLoader = loader;
            }
            
        }
        else
        {
            Debug.LogError("Error: Have no scene bundle asset ...");
        }

        // Runs in every branch, including when no scene bundle loader is found.
        UITransitionMask.Transition(() =>
        {
            ScanViewController.Default.ShowScanStarView(target, false);
        });
    }
    
}
