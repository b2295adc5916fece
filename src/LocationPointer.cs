/*
 * Marks a location on the planet with a clickable pointer that shows the location's name and an
 * icon chosen by the current display type. Awake maps each display type to an inspector sprite.
 * Start fills the label and icon through Refresh and builds a blink curve that all pointers share.
 * Update drives a short size pulse that a click starts. A click is ignored while
 * ScanViewController reports OnAmend; otherwise the pointer records itself as LastPointer and
 * passes itself to OnClick.
 */
using System.Collections.Generic;
using UnityEngine;


public class LocationPointer : MonoBehaviour
{
    private const float Blink_Zoom_Rate = 1.0f;
    private static AnimationCurve blinkAnimationCurve;
    /// <summary>
    /// Keyframe values that Start places 1/8 second apart, so the pulse dips to 0, 0.25 and 0.5
    /// between full-size steps and reaches its last key at 0.75 seconds.
    /// </summary>
    private static float[] animationSteps = new float[] {
        1.0f, 0.0f,
        1.0f, 0.25f,
        1.0f, 0.5f,
        1.0f
    };

    private static LocationPointer LastPointer = null;

    public Sprite imgTerrain;
    public Sprite imgSpacecraft;
    public Sprite imgAnimation;
    public Sprite imgModel;
    private GameObject ImgPointer;
    private Dictionary<LocationManager.LocationType, Sprite> iconDict = new Dictionary<LocationManager.LocationType, Sprite>();

    public DordeZo.Model.LocationView Location { get; set; }
    private Vector3 initScale = Vector3.one;

    private bool isBlinking = false;
    private float blinkStartTime;

    public System.Action<LocationPointer> OnClick;

    void Awake()
    {
        iconDict[LocationManager.LocationType.Terrain] = imgTerrain;
        iconDict[LocationManager.LocationType.Spacecraft] = imgSpacecraft;
        iconDict[LocationManager.LocationType.Animation] = imgAnimation;
        iconDict[LocationManager.LocationType.Model] = imgModel;
    }

	public void Start()
    {
        Refresh();
        // The curve is static, so only the first pointer to start builds it; zero tangents keep
        // each key flat.
        if (blinkAnimationCurve == null)
        {
            Keyframe[] keys = new Keyframe[animationSteps.Length];
            for (int i = 0; i < keys.Length; ++i)
            {
                Keyframe keyframe = new Keyframe((1/8f) * i, animationSteps[i]);
                keyframe.inTangent = 0;
                keyframe.outTangent = 0;
                keys[i] = keyframe;
            }
            AnimationCurve curve = new AnimationCurve(keys);
            curve.preWrapMode = WrapMode.Once;
            curve.postWrapMode = WrapMode.Once;
            blinkAnimationCurve = curve;
        }
	}

    public void Refresh()
    {
        var txtName = TransformHelpers.FindCompOn<UnityEngine.UI.Text>(transform, "TxtLocationName");
        txtName.font = DordeZo.Services.FontService.GetDynamicFont();
        ImgPointer = TransformHelpers.FindNest(transform, "ImgPointer").gameObject;
        if(txtName != null && Location != null)
        {
            txtName.text = Location.Name;

            // Dictionary lookup throws if the current show type has no entry; Awake fills all four
            // types.
            var icon = iconDict[LocationManager.Default.CurrentShowType];
            setPointerIcon(icon);
        }
    }

    private void setPointerIcon(Sprite icon)
    {
        ImgPointer.GetComponent<UnityEngine.UI.Image>().sprite = icon;        
    }

    void OnMouseUpAsButton()
    {
        if(ScanViewController.Default.OnAmend)
            return;

        LastPointer = this;
        Blink();
        if(OnClick != null)
            OnClick(this);
    }

	// Update is called once per frame
	void Update()
    {
        BlinkUpdate();
    }

    protected void Blink()
    {
        blinkStartTime = Time.time;
        isBlinking = true;
    }

    private void BlinkUpdate()
    {
        if (!isBlinking) return;

        // Example: 0.375 seconds after the click the curve gives 0.25, so the icon is at a quarter
        // of its initial scale; the pulse stops after the first frame past one second.
        float isBlinkingTime = Time.time - blinkStartTime;
        float rateFromCurve = blinkAnimationCurve.Evaluate(isBlinkingTime);
        ImgPointer.transform.localScale = initScale * rateFromCurve * Blink_Zoom_Rate;

        if (isBlinkingTime > 1)
            isBlinking = false;
    }

    void OnDisable()
    {
        isBlinking = false;
        // LastPointer is static, so disabling any pointer clears it; the icon scale is restored in
        // case a pulse was cut short.
        if (LastPointer != null)
            LastPointer = null;
        if (ImgPointer != null)
            ImgPointer.transform.localScale = initScale;
    }

}
