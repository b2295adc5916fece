/*
 * Scrolls the Image material's _AddTex and _AlphaTex textures vertically, offsetting both by the
 * looping curve sampled at 0.55 times elapsed time each frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 适用于QRCodeSearching.prefab的下的ScanGrid动效参数设置.
/// </summary>
public class UIQRCodeView2_ScanGrid_paraset : MonoBehaviour {

    public AnimationCurve animateTextureOffsetCurve;
    private Vector2 animateTextureOffset = new Vector2();
    private float animateTextureOffsetValue = 0;

    // Use this for initialization
    void Start()
    {
        // Loop makes the curve repeat past its last key instead of holding the final value.
        animateTextureOffsetCurve.postWrapMode = WrapMode.Loop;
    }

    // Update is called once per frame
    void Update()
    {
        //动画偏移值平滑变化
        animateTextureOffset.x = 0;
        // At 10 seconds, the curve is sampled at 5.5.
        animateTextureOffset.y = animateTextureOffsetCurve.Evaluate(Time.time * 0.55f);

        GetComponent<Image>().material.SetTextureOffset("_AddTex", animateTextureOffset);
        GetComponent<Image>().material.SetTextureOffset("_AlphaTex", animateTextureOffset);
    }
}
