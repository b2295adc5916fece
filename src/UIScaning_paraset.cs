/*
 * Same vertical texture scroll on _AddTex and _AlphaTex, but the curve is sampled at 0.35 times
 * elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 适用于QRCodeScaning.prefab的下的ScanGrid动效参数设置.
/// </summary>
public class UIScaning_paraset : MonoBehaviour {


	public AnimationCurve animateTextureOffsetCurve;
	private Vector2 animateTextureOffset = new Vector2();
	private float animateTextureOffsetValue =0;

	// Use this for initialization
	void Start () {
		animateTextureOffsetCurve.postWrapMode = WrapMode.Loop;
	}

	// Update is called once per frame
	void Update () {
		//动画偏移值平滑变化
		animateTextureOffset.x = 0;
		// At 10 seconds, the curve is sampled at 3.5, so this scroll is slower than the 0.55
		// variant.
		animateTextureOffset.y = animateTextureOffsetCurve.Evaluate(Time.time * 0.35f);  

		GetComponent<Image>().material.SetTextureOffset("_AddTex", animateTextureOffset);
		GetComponent<Image>().material.SetTextureOffset("_AlphaTex", animateTextureOffset);
	}
}
