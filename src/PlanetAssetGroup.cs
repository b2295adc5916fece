/*
 * Tracks the loaders that belong to one planet and reports their combined state. Pushing a bundle
 * loader starts its Check at once on AssetsLoadManager2, and Reset restarts every loader and
 * checks bundles again. IsDone, IsCheckError and IsDownloadError combine the loaders' flags.
 * Progress turns their byte counts into a single value that never goes down.
 */
using DordeZo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlanetAssetGroup
{
    private List<AssetLoader2> loaderList = new List<AssetLoader2>();
    private float maxProgress = 0;
    
    public PlanetAssetGroup(PlanetEntity planet)
    {
        Planet = planet;
    }

    public PlanetEntity Planet
    {
        get;
        private set;
    }

    public List<AssetLoader2> LoaderList
    {
        get
        {
            return loaderList;
        }
    }

    public void PushAssetLoader(AssetLoader2 loader)
    {
        loaderList.Add(loader);

        if(loader.LoaderType == AssetLoader2.LoaderTypeEnum.AssetBundle)
        {
            AssetsLoadManager2.Default.StartCoroutine(loader.Check());
        }
    }

    public void Reset()
    {
        for (int i = 0; i < LoaderList.Count; i++)
        {
            AssetLoader2 loader = LoaderList[i];
            loader.Reset();
            if(loader.LoaderType == AssetLoader2.LoaderTypeEnum.AssetBundle)
            {
                AssetsLoadManager2.Default.StartCoroutine(loader.Check());
            }
        }
    }

    public bool IsDone
    {
        get
        {
            // An empty group counts as done.
            return loaderList.TrueForAll(i => i.IsDownloadDone);
        }
    }

    public bool IsCheckError
    {
        get
        {
            return loaderList.Exists(i => i.IsCheckError);
        }
    }

    public bool IsDownloadError
    {
        get
        {
            return loaderList.Exists(i => i.IsDownloadError);
        }
    }

    public float Progress()
    {
        //特殊情况：Defaut类型的下载进度永远是1

        if(loaderList.TrueForAll(i => i.Size == 0 && i.Progress == 1))
        {
            return 1;
        }

        //有资源没有开始下载，直接返回为0
        if (loaderList.Exists(i => i.LoaderType != AssetLoader2.LoaderTypeEnum.Default 
            && i.Size == 0 && i.Progress == 0))
        {
            return 0;
        }

        // Progress stays 0 until every loader has started downloading or has finished.
        if (loaderList.Exists(i => !i.IsDownloading && !i.IsDownloadDone))
        {
            return 0;
        }

        float totalSize = 0;
        float downloadedSize = 0;

        //计算进度
        for (int i = 0; i < loaderList.Count; i++)
        {
            var loader = loaderList[i];
            if(loader.Size == 0 && loader.Progress == 1)
            {
                continue;
            }
            if(loader.LoaderType == AssetLoader2.LoaderTypeEnum.Default)
            {
                continue;
            }
            // Size is the bytes received so far. E.g. loaders at 1000 bytes with progress 0.5 and
            // 3000 bytes with progress 1 give 3500 / 4000 = 0.875.
            totalSize += loader.Size;
            float s = loader.Size * loader.Progress;
            downloadedSize += s;
        }

        //如果一个大小都没得到，只进度只需显示到1%，也就是没有开始进度
        if(totalSize == 0)
        {
            return 0;
        }

        float temp = (downloadedSize / totalSize);

        //注：不可回退
        maxProgress = Mathf.Max(temp, maxProgress);

        return maxProgress;
    }
}
