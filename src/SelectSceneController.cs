/*
 * Owns a selection-scene prefab instance holding a ListView, rebuilds its item list whenever the
 * planet list changes, and restores the last selection. Awake instantiates the scene and
 * subscribes RefreshScene to PlanetService's refresh callback. RefreshScene rebuilds the template
 * list, then picks the default index, in that order, so the index applies to the new items. Update
 * shows or hides a progress page from the planet loading state and asks for confirmation before
 * quitting on Escape. Show and hide toggle the instance, and hiding also closes the progress page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using HedgehogTeam.EasyTouch;
using DordeZo.Services;
using DordeZo;
using DordeZo.Model;

public class SelectSceneController : MonoBehaviour
{
    public GameObject selectScene;                                //!< selectScene是selectScene实例化后所有物体的顶级节点，也是本controller对象
    private GameObject selectSceneInstance;
    private ListView.ListViewController listView;
    private bool isProgress = false;

    
    public SelectSceneController()
    {
    }

    void Awake()
    {
        if (selectSceneInstance == null)
        {
            // The instance is placed far from the origin, at 10000, 10000.
            selectSceneInstance = UnityEngine.Object.Instantiate(selectScene, new Vector3(10000f, 10000f, 0f), Quaternion.identity);
        }
        selectSceneInstance.SetActive(true);
        
        // 2017-11-24，加载ListView组件引用
        listView = selectSceneInstance.transform.FindNest("ListView").GetComponent<ListView.ListViewController>();

        // 2017-11-20，监听星球列表变化
        PlanetService.Default.OnPlanetsListRefresh = () => { RefreshScene(); };
    }

    private void showProgress()
    {
        isProgress = true;
        TTUIPage.ShowPage<UIProgress>();
    }

    private void hideProgress()
    {
        // The flag makes closing a no-op when the page was never shown, so it isn't closed every
        // frame.
        if(isProgress)
        {
            TTUIPage.ClosePage<UIProgress>();
            isProgress = false;
        }
    }

    void Update()
    {
        // Progress shows only while planets load and the app token check passes; otherwise it is
        // hidden.
        if (PlanetService.Default.IsOnLoading && OpenIdService.Default.CheckAppToken())
        {
            showProgress();
        }
        else
        {
            hideProgress();
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            MessageService2.Warning(TextService.TxtById(85), string.Empty, () =>
            {
                Application.Quit();
            });
        }
    }

    void ClearListView()
    {
        Transform tf = listView.transform;
        int len = tf.childCount;
        for (int i = 0; i < len; ++i)
        {
            Transform childTf = tf.GetChild(i);
            // Deactivating first hides children at once, and DetachChildren empties the transform
            // now, since Destroy only completes later in the frame.
            childTf.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(childTf.gameObject);
        }
        tf.DetachChildren();
    }

    public void ResetList(string[] templetes)
    {
        ClearListView();
        // One inspector entry per template name, in the same order.
        listView.data = new ListView.ListViewItemInspectorData[templetes.Length];
        for (int i = 0; i < templetes.Length; i++)
        {
            listView.data[i] = new ListView.ListViewItemInspectorData();
            listView.data[i].template = templetes[i];
        }
    }

    public void SetDefaultSelected(int index)
    {
        Selector.SelectTo(index);
    }

    public ListView.SelectSceneComponent Selector
    {
        get { return selectSceneInstance.GetComponent<ListView.SelectSceneComponent>(); }
    }

    public ListView.ListViewController ListView()
    {
        return listView;
    }

    ////////////////////////////////////////
    // 2017-11-20，星球列表变化之后刷新场景 begin.
    private void refreshModelList()
    {
        var models = PlanetService.Default.MyPlanets;
        int nModel = models?.Count ?? 0;
        // Layout is: Cassini at 0, Paper at 1, planets from 2, then AddNewModel last. With 2
        // planets the array has 5 entries.
        string[] templetes = new string[nModel + 3];

        templetes[0] = SelectItemTempleteName.CassiniModel;
        templetes[1] = SelectItemTempleteName.PaperModel;

        for (int i = 0; i < nModel; i++)
        {
            PlanetEntity planet = models[i];
            string key = planet.PlanetKey;
            templetes[i + 2] = SelectItemTempleteName.TempleteMap[key];
        }

        // 添加New Model模板
        templetes[nModel + 2] = SelectItemTempleteName.AddNewModel;

        ResetList(templetes);
    }

    // 从星球列表里重新加载一次 SelectRecordService
    private void resetSelectIndex()
    {
        var models = PlanetService.Default.MyPlanets;

        // Index 1 is the default. A recorded planet found at position p gives index p + 1, so p 0
        // gives 1.
        int index = 1; // 默认卡西尼
        PlanetEntity planet = SelectRecordService.Default.Load();
        if (planet != null && models != null)
        {
            int pos = models.IndexOf(planet);
            if (pos != -1)
            {
                index = pos + 1;
            }
        }
        else
        {
            // This is reached only when there is no recorded planet or no planet list. A saved
            // selection image then selects index 0.
            string si = SelectRecordService.Default.LoadSelectImage();
            if (!string.IsNullOrEmpty(si))
            {
                index = 0;
            }
        }

        SetDefaultSelected(index);
    }

    // 选择场景里刷新一次星球列表. 会触发模型加载.
    public void RefreshScene()
    {
        refreshModelList();
        resetSelectIndex();
    }
    // 2017-11-20，星球列表变化之后刷新场景 end.
    ////////////////////////////////////////

    public void ShowScene()
    {
        // Rebuilding before activation means the scene appears with a fresh list and selection.
        RefreshScene();

        selectSceneInstance.SetActive(true);
    }

    public void HideScene()
    {
        selectSceneInstance.SetActive(false);
        // 隐藏的时候也要老实的隐藏进度条.
        hideProgress();
    }
}
