/*
 * Shows one of two marker posters for the current target and lets the user view it full screen,
 * save it to the device's image store, or go on to scanning. The target comes from the page data
 * in Refresh and is kept in a field, so Refresh must run before any button handler that reads it.
 * Which poster applies is decided the same way in several places: the target's display data either
 * has key "imgMoon" or it does not. Saving shows a progress page, starts an image download, and
 * attaches a completion handler for the current platform; that handler closes the progress page
 * and saves the cached file.
 */
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
public class UISaveImage : TTUIPage
{
    /// <summary>
    /// Only one of the two poster images is active at a time; Refresh switches between them.
    /// </summary>
    private Image imgMoon;
    private Image imgCassini;
    private QText txtTitle;
    private Button btnShow;
    private Button btnDownload;
    private Button btnScan;

    /// <summary>
    /// Set in Refresh from the page data; it keeps the previous target when Refresh runs without
    /// data, so the page can be shown again without passing data.
    /// </summary>
    private PlanetEntity target;
    /// <summary>
    /// Created once in Awake and reused for every full-screen view.
    /// </summary>
    private UIFullScreenImageMarker fullImage;
    /// <summary>
    /// The latest download started by SaveImageMarker; each save replaces it, and the iOS or
    /// Android handler is attached to the new work.
    /// </summary>
    private Work<Texture2D> _DownloadWork;

    public UISaveImage() : base(
        UIType.Normal,
        UIMode.HideOther,
        UICollider.Normal,
		UIFillMode.TopAndBottom
    )
    {
		uiPath = "ui3/UIImagePrinter";
    }

    /// <summary>
    /// Builds the URL from the resource API base, the lower-cased language and a file name chosen
    /// by target key. For example, key "imgMoon" with language "EN" gives base +
    /// "/en/marker/moon.jpg", and any other key gives ".../cassini.jpg". It reads target, so target
    /// must already be set.
    /// </summary>
    private string ImageMarkerUrl
    {
        get
        {
            var data = ArDisplayObjectService.GetDataByKey(target.PlanetKey);
            string nm = data.key == "imgMoon" ? "moon" : "cassini";
            return Settings.Default.ResourceApi + "/" + OptionsService.Default.Language.ToLower() + "/marker/" + nm + ".jpg";
        }
    }

    /// <summary>
    /// Finds child controls by name and wires up the button clicks; the names must match the prefab
    /// at uiPath.
    /// </summary>
    public override void Awake(GameObject go)
    {
        this.imgMoon = go.transform.FindNest("ImgMoonPoster").GetComponent<Image>();
        this.imgCassini = go.transform.FindNest("ImgCassiniPoster").GetComponent<Image>();
        this.txtTitle = go.transform.FindNest("TxtTitle").GetComponent<QText>();
        this.btnShow = go.transform.FindNest("BtnShowImage").GetComponent<Button>();
        this.btnDownload = go.transform.FindNest("BtnDownload").GetComponent<Button>();
        this.btnScan = go.transform.FindNest("BtnScan").GetComponent<Button>();

        this.btnShow.onClick.AddListener(this.ShowFullScreenMarker);
        this.btnDownload.onClick.AddListener(this.SaveImageMarker);
        this.btnScan.onClick.AddListener(this.goNext);

        this.fullImage = new UIFullScreenImageMarker();
        // Restores this page's toolbar when the full-screen view closes.
        this.fullImage.onClose = showToolbar;
    }

    public override FillStruct FillColor()
    {
        return new FillStruct
        {
            top = new Color32(15, 15, 15, 255),
            bottom = new Color32(15, 15, 15, 255)
        };
    }
    public override void Refresh()
    {
        if (data != null)
        {
            target = data as PlanetEntity;
        }
        // The moon key shows the moon poster with title text id 50; any other key shows the
        // Cassini poster with id 107.
        var obj = ArDisplayObjectService.GetDataByKey(target.PlanetKey);
        var isMoon = obj.key == "imgMoon";
        var stringId = isMoon ? 50 : 107;
        this.imgMoon.gameObject.SetActive(isMoon);
        this.imgCassini.gameObject.SetActive(!isMoon);
        this.txtTitle.i18nText = stringId.ToString();
    }

    /// <summary>
    /// Back runs a transition into the target-selection page; the second slot holds an empty item.
    /// </summary>
    private void showToolbar()
    {
        ToolbarService.Show(new ToolbarItemBase[] {
                ToolbarItemFactory
                    .Take<BackToolbarItem>()
                    .SetClickEvent((object o) => UITransitionMask.Transition(()=>TTUIPage.ShowPage<UISelectTarget3>())),
                ToolbarItemFactory.Take<NullToolbarItem>(),
            }, Toolbar3.Style.NoText);
    }


    public override void Active()
    {
        base.Active();
        showToolbar();
        // Page-view tracking starts here and is paired with the end call in Hide.
        UmengBridge.BeginPageView("UISaveImage");
    }

    public override void Hide()
    {
        base.Hide();
        UmengBridge.EndPageView("UISaveImage");
    }
    void goNext()
    {
        // Runs the scan flow for the current target as a coroutine on this page.
        StartCoroutine(ProductListHelper.GoToScan(target));
    }

    private void ShowFullScreenMarker()
    {
        // Passes the marker URL as page data, so the full-screen page loads the same image that a
        // save would download.
        TTUIPage.ShowPage(fullImage.name, fullImage, ImageMarkerUrl);
    }

    private void saveToIOS()
    {
        // On completion it closes the progress page, returns without a message on error, and
        // otherwise saves the cached file into the photo album and shows the success message.
        _DownloadWork.EndWith(res =>
        {
            TTUIPage.ClosePage<UIProgress>();
            if (res.HasError)
            {
                return;
            }
            // The cache path is worked out again from ImageMarkerUrl, so it depends on target not
            // changing between the start of the download and its completion.
            var localPath = StorageService.Default.GetLocalPath(ImageService.Default.GetCachePath(ImageMarkerUrl));
            IOSAlbumCamera.iosSaveImageToPhotosAlbum(localPath);
            success();
        });
    }

    private void success()
    {
        // The success message uses text ids 16 for the title and 17 for the body.
        MessageService2.Success(
            TextService.TxtById(16),
            TextService.TxtById(17)
        );
    }

    private void saveToAndroid()
    {
        // Same completion steps as the iOS handler, except that the cached file is copied into a
        // storage folder supplied by the Java side.
        _DownloadWork.EndWith(res =>
        {
            TTUIPage.ClosePage<UIProgress>();
            if (res.HasError)
            {
                return;
            }
            // The file name comes from this page's target, the poster that was downloaded.
            var isMoon = ArDisplayObjectService.GetDataByKey(target.PlanetKey).key == "imgMoon";
            string imgName = isMoon ? "moon.jpg" : "cassini.jpg";
            // The Java class supplies the storage folder and is then told to refresh the image
            // store for the copied file; the using block disposes the Java handle.
            using (var ssi = new AndroidJavaClass("com.cyvevik.api.SystemInterface"))
            {
                string storePath = ssi.CallStatic<string>("GetImageStorePath");
                var localPath = StorageService.Default.GetLocalPath(ImageService.Default.GetCachePath(ImageMarkerUrl));
                var destPath = Path.Combine(storePath, imgName);
                // Overwrites any earlier copy with the same name, so saving twice leaves one file
                // per poster.
                File.Copy(localPath, destPath, true);
                ssi.CallStatic("SendRefreshImageStore", destPath, "Lunar", "DrariLor Lunar");
                success();
            }
        });
    }



    /// <summary>
    /// Show progress first, then start the download and attach the completion handler. The iOS
    /// or Android save path is chosen by the running platform.
    /// </summary>
    private void SaveImageMarker()
    {
        // Both completion handlers close this progress page, on success and on error.
        TTUIPage.ShowPage<UIProgress>();
        _DownloadWork = ImageService.Default.GetTextureFrom(ImageMarkerUrl);
        // Any platform other than iPhone, including the editor, takes the Android branch.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            saveToIOS();
        }
        else
        {
            saveToAndroid();
        }
    }
}
