/*
 * Shows the image at a URL passed in as page data, full screen on white fill colors. Refresh
 * closes the toolbar, opens UIProgress and starts the download. The completion callback closes
 * UIProgress and sets the texture only when there is no error. Tapping the image closes this page
 * and then invokes onClose if one is set.
 */
using DG.Tweening;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using System;
using UnityEngine;
using UnityEngine.UI;
public class UIFullScreenImageMarker : TTUIPage
{
    RawImage _img;
    Work<Texture2D> _DownloadWork;



    public Action onClose;
    public UIFullScreenImageMarker() : base(UIType.Fixed, UIMode.HideOther, UICollider.Normal,
        UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UIFullScreenImageMarker";

    }

    public override FillStruct FillColor()
    {
        FillStruct color = new FillStruct();
        color.top = Color.white;
        color.bottom = Color.white;
        return color;
    }

    public override void Awake(GameObject go)
    {
        // The same ImgMarker object serves as the close button and as the RawImage target found
        // below.
        Button btnClose = TransformHelpers.FindNest(go.transform, "ImgMarker").GetComponent<Button>();
        btnClose.onClick.AddListener(() =>
        {
            ClosePage(this);
            if (onClose != null)
                onClose();
        });
        _img = TransformHelpers.FindNest(go.transform, "ImgMarker").GetComponent<RawImage>();

    }


    void refreshImage(string url)
    {
        // The work is kept in a field; completion is handled through EndWith rather than by
        // waiting.
        _DownloadWork = ImageService.Default.GetTextureFrom(url,false,false);
        _DownloadWork.EndWith((res) =>
        {
            ClosePage<UIProgress>();
            // On error the progress page is still closed, but the previously shown texture stays
            // in place.
            if (res.HasError)
            {
                return;
            }
            _img.texture = res.Item;
        });

    }


    public override void Refresh()
    {

        var url = data as string;
        ToolbarService.Close();
        ShowPage<UIProgress>();
        refreshImage(url);
    }

    public override void Active()
    {
        base.Active();
        UmengBridge.BeginPageView("UIFullScreenImageMarker");
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void WillHide()
    {

        base.WillHide();
        UmengBridge.EndPageView("UIFullScreenImageMarker");


    }
}
