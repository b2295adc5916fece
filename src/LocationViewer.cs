/*
 * Shows a location's details as a ring of image and movie items placed just above its pointer on
 * the planet, together with a mask page carrying the location's title and text. For animation
 * locations it instead spawns an animated model at the point. Show and ShowAnimation open the
 * view, Hide and HideImmediately close it, and closing the mask starts Hide. While the view is
 * open, Update keeps the ring on its radial line as the planet is rotated and scaled, measured
 * against baselines that Show resets.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LocationViewerShowOptions
{
    public bool hideMask = false;
    /// <summary>
    /// A negative value means use MaxItemCount, which Show substitutes.
    /// </summary>
    public int max = -1;
}

public class LocationViewer : MonoBehaviour
{
    public const int MaxItemCount = 5;

    private UI_cicle_control uiObj;
    private GameObject locationPoint;

    private GameObject animationObject;

    private UILocationViewMask maskUI;

    /// <summary>
    /// Identity and -1 mean "not yet recorded": the first Update after Show stores the planet's
    /// rotation and scale and moves nothing.
    /// </summary>
    private Quaternion lastRotation = Quaternion.identity;
    private float lastScale = -1;

    public event System.EventHandler OnOpen;
    public event System.EventHandler OnClose;
    public event System.EventHandler OnOpenAnim;

    public DordeZo.Model.LocationView Location { get; private set; }

    void Awake()
    {
        gameObject.SetActive(false);

        uiObj = GetComponent<UI_cicle_control>();

        maskUI = new UILocationViewMask();
        maskUI.OnClose = onMaskUIHide;
    }

    private void onMaskUIHide()
    {
        // The coroutine runs on LocationManager because Hide deactivates this object, and a
        // coroutine on an inactive object stops, which would skip the view-hide trigger and
        // OnClose.
        LocationManager.Default.StartCoroutine(Hide());
    }

    private void updatePlanetRotation()
    {
        var planetManager = PlanetManager.Default;
        Quaternion cameraOriginalRot = planetManager.GetRotation();
        if(lastRotation == Quaternion.identity)
        {
            lastRotation = cameraOriginalRot;
            return;
        }
            
        // lastRotation is not updated after the first record, so once the rotation differs from it
        // the ring is repositioned every frame.
        if(cameraOriginalRot == lastRotation)
            return;

        var moonPos = planetManager.GetPosition(false);
        // Keeps the ring's current distance from the planet centre but moves it onto the line from
        // that centre through the pointer, facing back toward the planet.
        Vector3 dir = (this.locationPoint.transform.position - moonPos).normalized;
        Vector3 pos = moonPos + dir * Vector3.Distance(this.transform.position, moonPos);
        Quaternion rot = Quaternion.LookRotation(-dir);
        this.transform.position = pos;
        this.transform.rotation = rot;
        uiObj.locationPos = this.locationPoint.transform.position;
    }

    private void updatePlanetScale()
    {
        var planetManager = PlanetManager.Default;
        var scale = planetManager.GetScale();
        var currentScale = scale.x;
        if(lastScale == -1)
        {
            lastScale = currentScale;
            return;
        }

        if(currentScale == lastScale)
            return;

        Vector3 dir = -this.transform.forward;
        // Moves outward by 100 units per unit change in scale ratio: going from 1.0 to 1.2 moves
        // it 20 units outward, and from 1.0 to 0.5 moves it 50 units inward.
        Vector3 pos = this.transform.position + dir * 100 * (currentScale / lastScale - 1);

        this.transform.position = pos;

        uiObj.locationPos = this.locationPoint.transform.position;

        lastScale = currentScale;
    }

    void Update()
    {
        updatePlanetRotation();
        updatePlanetScale();
    }

    public void SetCurrentVideoPlayer(ARUIVideoPanel videoPanel) {        
        maskUI.SetVideoPlayer(videoPanel);
    }

    public bool IsMotionCreateOn(){
        return uiObj.UI_circle_motion_create_isOn;
    }

    private void fillTextContent(DordeZo.Model.LocationView location)
    {
        var attach = location.Attachments;        
        var text = attach.Find(
            i => i.UrlType == DordeZo.Model.LocationView.DetailType.Text
        );
        // Assumes the location has a Text attachment; an empty title is replaced by the location
        // name on the attachment itself.
        if(string.IsNullOrEmpty(text.Title))
        {
            text.Title = location.Name;
        }
        maskUI.strTitle = text.Title;
        maskUI.strContent = text.Content;
    }

    private void destroyAnimation()
    {
        if (animationObject != null)
        {
            animationObject.SetActive(false);
            Destroy(animationObject);
            animationObject = null;
        }
    }

    /// <summary>
    /// Opens the mask, then instantiates the animation asset at point, scaled by 30, turns its up
    /// axis to the outward direction from the planet, and shifts it along its own local axes; the
    /// viewer is not activated and locationPoint is not set.
    /// </summary>
    public IEnumerator ShowAnimation(DordeZo.Model.LocationView location, Vector3 point)
    {
        IsShow = true;
        Location = location;
        fillTextContent(Location);

        TTUIPage.ShowPage(maskUI.name, maskUI);
        LocationManager.Default.TriggerOnViewShow();

        var att = Location.Attachments.Find(i => i.UrlType == DordeZo.Model.LocationView.DetailType.Animation);
        var obj = DordeZo.Services.LocationsService.Default.GetAttachmentAsset(Location.Id, att.Id, "moon");
        var newObj = UnityEngine.Object.Instantiate(obj);
        newObj.transform.position = point;
        newObj.transform.localScale = Vector3.one * 30;
        Vector3 dir = (newObj.transform.position - LocationManager.Default.PlanetObject.transform.position).normalized;

        var rotOffset = Quaternion.FromToRotation(newObj.transform.up, dir);
		newObj.transform.rotation = rotOffset * newObj.transform.rotation;

        Vector3 offset = newObj.transform.TransformDirection(new Vector3(-0.2f, -0.2f, 0));
        newObj.transform.Translate(-10, -0.5f, -3);

        animationObject = newObj;
        maskUI.SetAnimationPlayer(animationObject.GetComponent<AnimationPlayer>());
        if (OnOpenAnim != null)
            OnOpenAnim(null, null);

        yield return null;
    }

    public IEnumerator Show(DordeZo.Model.LocationView location, GameObject point, LocationViewerShowOptions options = null)
    {
        if(options == null) {
            options = new LocationViewerShowOptions();
        }
        // Example: with options omitted, max becomes 5, so at most five media items are shown.
        if(options.max < 0) {
            options.max = MaxItemCount;
        }
        this.lastScale = -1;
        this.lastRotation = Quaternion.identity;
        this.locationPoint = point;
        IsShow = true;

        Location = location;
        fillTextContent(Location);

        var details = location.Attachments;
        // Keeps only Image and Movie attachments, in list order, and takes the first max of them.
        var showItems = (
            from i in details
            where i.UrlType != DordeZo.Model.LocationView.DetailType.Text
            where i.UrlType == DordeZo.Model.LocationView.DetailType.Image ||
            i.UrlType == DordeZo.Model.LocationView.DetailType.Movie
            select i
        ).Take(options.max).ToList();
        // add type for media
        var allType = showItems.Select(
            i => i.UrlType == DordeZo.Model.LocationView.DetailType.Movie ? 2 : 0
        ).ToArray();
        // The narrower 90 range is used only with more than five items, which needs options.max
        // above MaxItemCount.
        if(allType.Length > MaxItemCount)
        {
            this.uiObj.UI_circle_ele_PosRange = 90;
        }
        else
        {
            this.uiObj.UI_circle_ele_PosRange = 140;
        }

        var allItem = uiObj.UI_circle_create(allType);
        for (int i = 0; i < allItem.Length; i++)
        {
            var item = allItem[i];
            var impl = item.GetComponent<DetailUIItem>();
            // Indexes showItems by the item index, so allItem must not be longer than showItems.
            var data = showItems[i];
            if (string.IsNullOrEmpty(data.Title)) {
                data.Title = location.Name;
            }
            impl.SetData(data, i);
        }

        Vector3 moonPos = PlanetManager.Default.GetPosition(true);
        Vector3 dir = (point.transform.position - moonPos).normalized;
        // Places the ring 20 units beyond the pointer along the line from the planet centre,
        // facing the planet, at 0.13 scale.
        Vector3 pos = moonPos + dir * (Vector3.Distance(point.transform.position, moonPos) + 20);
        Quaternion rot = Quaternion.LookRotation(-dir);
        this.transform.localPosition = pos;
        this.transform.rotation = rot;
        this.transform.localScale = new Vector3(0.13f, 0.13f, 0.13f);
        uiObj.locationPos = point.transform.position;

        this.gameObject.SetActive(true);
        if (OnOpen != null)
            OnOpen(null, null);

        if(!options.hideMask) {
            TTUIPage.ShowPage(maskUI.name, maskUI);
        }

        // The view-shown trigger fires only after the ring's opening motion reports finished.
        yield return new WaitUntil(() => !uiObj.UI_circle_motion_create_isOn);
        LocationManager.Default.TriggerOnViewShow();
    }

    /// <summary>
    /// Closes without the ring's closing motion and fires neither the view-hide trigger nor
    /// OnClose.
    /// </summary>
    public void HideImmediately()
    {
        TTUIPage.ClosePage(maskUI);
        IsShow = false;

        if (LocationManager.Default.CurrentShowType == LocationManager.LocationType.Animation)
            destroyAnimation();

        if (this.gameObject.activeSelf)
            this.gameObject.SetActive(false);
    }

    public IEnumerator Hide()
    {
        TTUIPage.ClosePage(maskUI);

        // The spawned model is destroyed only when the current show type is Animation.
        if (LocationManager.Default.CurrentShowType == LocationManager.LocationType.Animation)
            destroyAnimation();

        if (this.gameObject.activeSelf)
        {
            uiObj.UI_circle_close_motion_do();
            yield return new WaitUntil(() => !uiObj.UI_circle_motion_close_isOn);

            this.gameObject.SetActive(false);
        }
            
        LocationManager.Default.TriggerOnViewHide();

        IsShow = false;
        if (OnClose != null)
            OnClose(null, null);
    }

    public bool IsShow { get; private set; }

}
