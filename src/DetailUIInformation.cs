/*
 * Builds the detail view for one Details record inside this object. Movies get a video panel, text
 * gets a text panel, and images, unknown and all other types get an image panel. Only the first
 * SetDetail call takes effect, because later calls return while a panel exists. The image case
 * starts an ImageService download that fills the panel when it finishes, and OnDisable cancels
 * that download. Pause and GetVideoPlayer reach into the panel that was created.
 */
using DordeZo.Model;
using static DordeZo.Model.LocationView;
using DordeZo.Services;

using UnityEngine;
public class DetailUIInformation : MonoBehaviour
{
    public GameObject arInfoText;
    public GameObject arInfoImage;
    public GameObject arInfoVideo;

    private GameObject arInfoCurrent;

    private Work<Texture2D> _downloadMainImageWork;

    public void Pause(Details detail)
    {
        if (arInfoCurrent == null) {
            return;
        }
        // Only a video panel can be paused. The check relies on the passed record's type matching
        // the panel already built.
        if (detail.UrlType == DetailType.Movie) {
            ARUIVideoPanel panel = arInfoCurrent.GetComponent<ARUIVideoPanel>();
            panel.Pause();
        }
    }

    void OnDisable()
    {
        if (_downloadMainImageWork != null)
        {
            _downloadMainImageWork.Cancel();
        }
    }

    public void SetDetail(Details detail)
    {
        // A panel is built only once per component, and any later record is ignored.
        if (arInfoCurrent != null)
        {
            return;
        }

        switch(detail.UrlType)
        {
            case DetailType.Movie:
                {
                    arInfoCurrent = Instantiate(arInfoVideo, transform);
                    ARUIVideoPanel panel = arInfoCurrent.GetComponent<ARUIVideoPanel>();
                    panel.SetVideoUrl(detail.Url);
                    break;
                }
            case DetailType.Text:
                {
                    arInfoCurrent = Instantiate(arInfoText, transform);
                    ARUITextPanel panel = arInfoCurrent.GetComponent<ARUITextPanel>();
                    panel.SetTitle(detail.Title);
                    panel.SetContent(detail.Content);
                    break;
                }
            case DetailType.Unknown:
            case DetailType.Image:
            default:
                {
                    arInfoCurrent = Instantiate(arInfoImage, transform);
                    ARUIImagePanel panel = arInfoCurrent.GetComponent<ARUIImagePanel>();
                    {
                        // If the download fails or returns no texture, the callback returns
                        // without setting anything, so the loading state stays up.
                        panel.ShowLoading();
                        _downloadMainImageWork = ImageService.Default.GetTextureFrom(detail.Url);
                        _downloadMainImageWork.EndWith(res => {
                            if (res.HasError || res.Item == null)
                            {
                                return;
                            }

                            panel.SetTexture(res.Item);
                        });
                    }
                    break;
                }
        }

        // Resets the new panel's transform and zeroes both offsets so its edges sit exactly on its
        // anchors inside this object.
        arInfoCurrent.transform.localPosition = Vector3.zero;
        arInfoCurrent.transform.localRotation = Quaternion.identity;
        arInfoCurrent.transform.localScale = Vector3.one;
        arInfoCurrent.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        arInfoCurrent.GetComponent<RectTransform>().offsetMax = Vector2.zero;
    }

    public ARUIVideoPanel GetVideoPlayer()
    {
        if (arInfoCurrent == null)
        {
            return null;
        }
        ARUIVideoPanel panel = arInfoCurrent.GetComponent<ARUIVideoPanel>();
        return panel;
    }
}
