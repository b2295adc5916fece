/*
 * Drives one item of a rotating carousel of Details. It loads its own icon. When tapped, it waits
 * for the carousel's current motion to end, rotates the carousel so this item comes to the front,
 * shows its detail in the main panel and renumbers every sibling. _index is the item's position
 * counted from the front, so 0 is the front item. The front item fills the main panel when
 * enabled, and the others pause their video. A static flag lets only one rotation run at a time
 * across all items.
 */
using System.Collections;
using System.Collections.Generic;

using DordeZo.Model;
using static DordeZo.Model.LocationView;
using DordeZo.Services;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class DetailUIItem : MonoBehaviour
{
    private Work<Texture2D> _downloadThumbnailWork;
    private Work<Texture2D> _downloadMainImageWork;

    private int _index;
    private Details _detailData;
    private UI_cicle_control _ctrl;
    private DetailUIInformation _detailUIInfo;

    void Awake()
    {
        _ctrl = GetComponentInParent<UI_cicle_control>();

        _detailUIInfo = this.GetComponentInChildren<DetailUIInformation>();
    }

    public void SetData(Details data, int index)
    {
        _detailData = data;
        _index = index;

        RawImage img = TransformHelpers.FindNest(transform, "ImgIcon").GetComponent<RawImage>();

        // The thumbnail is used as the icon when there is one; otherwise an Image record's own
        // picture is used. The icon is set only if it still exists when the download ends.
        bool hasThumb = !string.IsNullOrEmpty(_detailData.Thumbnail);
        if (hasThumb)
        {
            _downloadThumbnailWork = ImageService.Default.GetTextureFrom(_detailData.Thumbnail);
            _downloadThumbnailWork.EndWith(res => {
                if (res.HasError || res.Item == null)
                {
                    return;
                }

                if (img.IsDestroyed())
                {
                    return;
                }

                img.texture = res.Item;
            });
        }

        if (_detailData.UrlType == DetailType.Image)
        {
            _downloadMainImageWork = ImageService.Default.GetTextureFrom(_detailData.Url);
            // When a thumbnail exists, the main image is still requested, but its result is not
            // put on the icon.
            if (!hasThumb)
            {
                _downloadMainImageWork.EndWith(res => {
                    if (res.HasError || res.Item == null)
                    {
                        return;
                    }

                    if (img.IsDestroyed())
                    {
                        return;
                    }

                    img.texture = res.Item;
                });
            }
        }
    }
    void OnEnable()
    {
        if (_index == 0)
        {
            setMainPanelData();
        }
    }

    void OnDisable()
    {
        if (_downloadThumbnailWork != null)
        {
            _downloadThumbnailWork.Cancel();
        }

        if (_downloadMainImageWork != null)
        {
            _downloadMainImageWork.Cancel();
        }
    }
    private void setMainPanelData()
    {

        _detailUIInfo.SetDetail(_detailData);

        if (_detailData.UrlType == DetailType.Movie)
        {
            // Tells the viewer which video player is current; non-movie details clear it with
            // null.
            LocationManager.Default.viewer.SetCurrentVideoPlayer(_detailUIInfo.GetVideoPlayer());
        }
        else
        {
            LocationManager.Default.viewer.SetCurrentVideoPlayer(null);
        }
    }


    IEnumerator onUIRotate()
    {
        yield return new WaitUntil(() => _ctrl.UI_circle_TransferMotion_finish);

        _ctrl.UI_circle_rotate(_index);
        setMainPanelData();

        DetailUIItem[] all = transform.parent.gameObject.GetComponentsInChildren<DetailUIItem>();
        int count = all.Length;
        // Saved before the loop because the loop also calls OnRotationFinish on this item, which
        // changes _index.
        int rotateIndex = _index;
        for (int i = 0; i < count; i++) {
            DetailUIItem item = all[i];
            item.OnRotationFinish(rotateIndex, count);
        }
        eventRun = false;
    }

    private void setPanelPause()
    {
        _detailUIInfo.Pause(_detailData);
    }

    public void OnRotationFinish(int index, int max)
    {
        // Renumbers from the new front and wraps around. With 5 items and a rotation by 2, index 1
        // becomes 4, 2 becomes 0 and 4 becomes 2.
        _index -= index;
        if (_index < 0)
        {
            _index += max;
        }

        if (_index != 0)
        {
            setPanelPause();
        }
    }

    /// <summary>
    /// Shared by every item and cleared at the end of onUIRotate, so taps made during a rotation
    /// are dropped.
    /// </summary>
    private static bool eventRun;
    public void OnClicked(BaseEventData eventData)
    {
        PointerEventData pointerData = eventData as PointerEventData;

        if (eventRun)
        {
            return;
        }

        if (!_ctrl.UI_circle_TransferMotion_finish)
        {
            return;
        }

        eventRun = true;
        StartCoroutine(onUIRotate());
    }
}
