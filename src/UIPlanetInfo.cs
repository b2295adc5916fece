/*
 * Shows details for the planet entities in a scrolling product list and lets the user either start
 * scanning or download an image marker for the selected one. Refresh sizes the layout and
 * schedules selection of the entity passed as page data. Each layout update then polls the list's
 * current index, refills the texts when it changes, and drives the loading indicator from the
 * asset loader's progress. The scan button opens the camera, swaps the active scene objects and
 * transitions to the scan view. The download button shows UIProgress until the marker service
 * reports success or failure.
 */
using UnityEngine;
using System.Collections;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using DG.Tweening;
using UnityEngine.UI;



public class UIPlanetInfo : TTUIPage {
    PlanetInfoLayout layout;
    /// <summary>
    /// Read through the layout on every access rather than cached.
    /// </summary>
    ProductList productList{
        get{
            return layout.GetProductList();
        }
    }

    QText txtTitle;

    GameObject boxInfo;
    QText txtModel;
    QText txtScale;
    QText txtId;
    QText txtActive;

    GameObject paperInfo;
    QText txtSubTitle;

    Image imgScan;
    QText txtScan;
    Button btnScan;

    Image imgDownload;
    QText txtDownload;
    Button btnDownload;

    private PlanetLoading planetLoading;

    public UIPlanetInfo() :
        base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.Bottom)
    {
        uiPath = "ui3/UIPlanetInfo";
    }

    public override FillStruct FillColor(){
        FillStruct f = new FillStruct ();
        f.top = new Color32(15,15,15,255);
        f.bottom = new Color32(15,15,15,255);
        return f;
    }

    public override void Awake(GameObject go)
    {
        layout = go.GetComponent<PlanetInfoLayout>();
        layout.OnUpdate+=OnUpdate;

        txtTitle = TransformHelpers.FindNest(go.transform, "TxtTitle").GetComponent<QText>();

        boxInfo = TransformHelpers.FindNest(go.transform, "BoxInfo").gameObject;
        txtModel = TransformHelpers.FindNest(go.transform, "TxtModel").GetComponent<QText>();
        txtScale = TransformHelpers.FindNest(go.transform, "TxtScale").GetComponent<QText>();
        txtId = TransformHelpers.FindNest(go.transform, "TxtId").GetComponent<QText>();
        txtActive = TransformHelpers.FindNest(go.transform, "TxtActive").GetComponent<QText>();

        paperInfo = TransformHelpers.FindNest(go.transform, "PaperInfo").gameObject;
        txtSubTitle = TransformHelpers.FindNest(go.transform, "TxtSubTitle").GetComponent<QText>();
        
        imgScan = TransformHelpers.FindNest(go.transform, "ImgBtnScan").GetComponent<Image>();
        txtScan = TransformHelpers.FindNest(go.transform, "TxtBtnScan").GetComponent<QText>();
        btnScan = TransformHelpers.FindNest(go.transform, "BtnScan").GetComponent<Button>();

        imgDownload = TransformHelpers.FindNest(go.transform, "ImgBtnDownload").GetComponent<Image>();
        txtDownload = TransformHelpers.FindNest(go.transform, "TxtBtnDownload").GetComponent<QText>();
        btnDownload = TransformHelpers.FindNest(go.transform, "BtnDownload").GetComponent<Button>();


        btnScan.onClick.AddListener (delegate() {
            StartCoroutine( gotoScan() );
        });
        // UIProgress stays open until ImageMarkerDownloadSucceed or ImageMarkerDownloadFailed
        // closes it. The planet comes from currentIndex as last tracked by OnUpdate.
        btnDownload.onClick.AddListener (delegate() {
            TTUIPage.ShowPage<UIProgress>();

            var planet = ProductListHelper.EntityByIndex(currentIndex);
            ImageMarkerService.Default.SaveImageMarker( planet.PlanetKey );
        });

        // inner event...
        productList.OnSelectStop += ProductList_OnSelectStop;

        ImageMarkerService.Default.OnDownloadSucceed+= ImageMarkerDownloadSucceed;
        ImageMarkerService.Default.OnDownloadFailed += ImageMarkerDownloadFailed;

        // Starts hidden; updateLoading shows it while a model planet's assets are still loading.
        planetLoading = go.GetComponentInChildren<PlanetLoading>();
        planetLoading.gameObject.SetActive(false);
    }

    /// <summary>
    /// The current entity is set in both services before the coroutine waits for the camera device
    /// to open; only then are the scene assets looked up.
    /// </summary>
    IEnumerator gotoScan(){

        var planet = ProductListHelper.EntityByIndex(currentIndex);

        EntityService.Default.SetCurrentEntity(planet);
        FactoryService.Default.Current = planet;

        yield return CameraManager.Instance.OpenCameraDevice ();

		var data = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
		UnityEngine.Object[] objs;
		// Scene objects are swapped only when the loaded array differs by reference from the last
		// one: every object of the previous set is deactivated, and only new objects carrying an
		// ARSceneComponentBase are activated. A missing asset logs an error, but the transition
		// below still runs.
		if (AssetsLoadManager2.Default.TryGetAsset (planet.Id, data.scene_bundle, out objs)) {
			if (lastSceneObjs != objs) {
				// unload last loading assets...
				for (var i = 0; lastSceneObjs != null && i < lastSceneObjs.Length; i++) {
					var t = lastSceneObjs [i] as GameObject;
					t.SetActive (false);
				}
				for (var i = 0; i < objs.Length; i++) {
					var t = objs [i] as GameObject;
					var ac = t.GetComponent<ARSceneComponentBase> ();
					if (ac != null) {
						// react for scanned...
						t.SetActive (true);
					}
				}
				lastSceneObjs = objs;
			}
		} else {
			Debug.LogError ("Error: Have no scene bundle asset ...");
		}

        UITransitionMask.Transition(delegate {
            ProductListHelper.HideSelectScene();
            ScanViewController.Default.ShowScanStarView(planet,false);
        });
    }

    /// <summary>
    /// Closes the progress page opened by the download button, then shows a success message using
    /// text ids 16 and 17.
    /// </summary>
    private void ImageMarkerDownloadSucceed()
    {
        TTUIPage.ClosePage<UIProgress>();
        MessageService2.Success(TextService.TxtById(16), TextService.TxtById(17));
    }

    private void ImageMarkerDownloadFailed()
    {
        TTUIPage.ClosePage<UIProgress>();
    }

    /// <summary>
    /// Starts at -1, so the first update that sees any non-negative list index counts it as a
    /// change and fills the texts.
    /// </summary>
    int currentIndex = -1;
    /// <summary>
    /// Scene objects activated by the last scan; compared by reference in gotoScan.
    /// </summary>
    UnityEngine.Object[] lastSceneObjs;
    private void OnUpdate(){
        if (currentIndex != productList.CurrentIndex) {
            currentIndex = productList.CurrentIndex;
            onIndexChange (currentIndex);
        }

        updateLoading ();
    }

    /// <summary>
    /// Runs on every layout update. Image and EnvAR entries have no asset download, so their
    /// indicator is closed. Other types show the indicator with the loader's progress until loading
    /// is complete. On completion the indicator plays its hide, and the planet is placed into the
    /// list once if that index has none yet.
    /// </summary>
    private void updateLoading()
	{
		var planet = ProductListHelper.EntityByIndex (currentIndex);
		var data = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
		if (data.type == ArDisplayObjectData.ObjectType.Image || data.type == ArDisplayObjectData.ObjectType.EnvAR) {
			if (planetLoading.IsShowing) {
				planetLoading.Close ();
			}
		}else {

			if (AssetsLoadManager2.Default.IsComplete (planet.Id)) {
				if (planetLoading.IsShowing) {
					planetLoading.PlayHide ();
				}

				if (!productList.IndexExists (currentIndex)) {
					productList.PutPlanetByIndex (currentIndex);
				}
			} else {
				if (!planetLoading.IsShowing) {
					planetLoading.gameObject.SetActive(true);
				}

				float p = AssetsLoadManager2.Default.Progress (planet.Id);
				planetLoading.SetProgress (p);
			}
		}
    }

    private void ProductList_OnSelectStop(int index)
    {
    }

    private void onIndexChange(int index){
        var entity = ProductListHelper.EntityByIndex (index);

        fillText(entity);
    }

    /// <summary>
    /// Image and EnvAR entries both use the paper panel and show the download button.
    /// </summary>
    private void showImageText(ArDisplayObjectData data, PlanetEntity entity)
    {
        boxInfo.SetActive(false);
        paperInfo.SetActive(true);

        // image texts...
        imgDownload.gameObject.SetActive(true);
    }

    private void showEnvARText(ArDisplayObjectData data, PlanetEntity entity)
    {
        boxInfo.SetActive(false);
        paperInfo.SetActive(true);

        // image texts...
        imgDownload.gameObject.SetActive(true);
    }

    /// <summary>
    /// Model-type entries use the info box and hide the download button. The scale line is hidden
    /// for Card entries. The active line counts the comma-separated account ids: for example,
    /// "a,b,c" gives 3, followed by text 58, MaxDeviceCount and text 59.
    /// </summary>
    private void showModelText(ArDisplayObjectData data, PlanetEntity entity)
    {
        paperInfo.SetActive(false);

        boxInfo.SetActive(true);
        imgDownload.gameObject.SetActive(false);
        // model texts...
        txtModel.text = TextService.TxtById(45) + ": " + data.name;
        txtScale.text = data.info_lb;
        txtScale.gameObject.SetActive(data.type != ArDisplayObjectData.ObjectType.Card);
        txtId.text = TextService.TxtById(49) + ": " + entity.SN;
        string[] ids = entity.AccountId.Split(',');
        txtActive.text = TextService.TxtById(57) + ": " + string.Format("{0}{1}{2}{3}",
            ids.Length, TextService.TxtById(58), entity.MaxDeviceCount, TextService.TxtById(59)
        );
    }

    /// <summary>
    /// Picks the text layout from the display data type; any type other than Image or EnvAR goes to
    /// the model layout.
    /// </summary>
    private void fillText(PlanetEntity entity)
    {
        var data = ArDisplayObjectService.GetDataByKey(entity.PlanetKey);
        txtTitle.text = data.product_name;

        if (data.type == ArDisplayObjectData.ObjectType.Image)
        {
            showImageText(data, entity);
        }
        else if (data.type == ArDisplayObjectData.ObjectType.EnvAR)
        {
            showEnvARText(data, entity);
        }
        else
        {
            showModelText(data, entity);
        }
    }

    /// <summary>
    /// Expects data to be a PlanetEntity. Owned planets are indexed from the end of MyPlanets, and
    /// the virtual entities follow after them. For example, with three owned planets the entity at
    /// list[0] gets index 2, and the second virtual entity gets index 3 + 1 = 4. The layout count
    /// is the owned count plus two.
    /// </summary>
    public override void Refresh()
    {
        var entity = data as PlanetEntity;
        var list = PlanetService.Default.MyPlanets;
        int selectIndex = 0;
        int count = list.Count;

        layout.ResetPlanetList();
        layout.SetCount(count + 2);

        // check self in...
        for (int idx = list.Count - 1; idx >= 0; --idx)
        {
            PlanetEntity item = list[idx];
            if (item.Id == entity.Id)
            {
                StartCoroutine(setSelect(selectIndex));
                break;
            }
            ++selectIndex;
        }

        var l = ProductListHelper.VirtualEntityList;
        for (int idx = 0; idx < l.Count; idx++)
        {
            var item = l[idx];
            if (item.Id == entity.Id)
            {
                StartCoroutine(setSelect(selectIndex));
                break;
            }
            ++selectIndex;
        }
    }

    /// <summary>
    /// Defers selection until the end of the frame, after the ResetPlanetList and SetCount calls
    /// made earlier in the same Refresh.
    /// </summary>
    private IEnumerator setSelect(int index)
    {
        yield return new WaitForEndOfFrame();

        layout.SetSelect(index);
    }

    public override void Active()
    {
        base.Active();
        UmengBridge.BeginPageView("UIPlanetInfo");
    }

    public override void Hide(){
        base.Hide ();
    }

    /// <summary>
    /// Hides the product selection scene and ends the page view begun in Active.
    /// </summary>
    public override void WillHide()
    {
        base.WillHide();
        ProductListHelper.HideSelectScene();
        UmengBridge.EndPageView("UIPlanetInfo");
    }
}
