/*
 * Progress bar that shows a value as an image fill and a percentage. The setter ignores unchanged
 * values and passes others to SetProgrss, which clamps to the range 0 to 1 and tweens the fill
 * over 0.2 seconds. It needs children named ProgressImage and ProgressText.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UILoadingComponent : MonoBehaviour {
    private Image ProgressImage;
    private QText ProgressText;

    [SerializeField]
    private float _Progress = 0f;

    public float Progress
    {
        get { return _Progress; }
        set
        {
            if (_Progress == value) return;
            _Progress = value;
            SetProgrss(value);
        }
    }

    // Use this for initialization
    void Start ()
    {
        ProgressImage = transform.Find("ProgressImage").GetComponent<Image>();

        ProgressText = transform.Find("ProgressText").GetComponent<QText>();

        SetProgrss(_Progress);
         
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void SetProgrss(float value)
    {

        value = Mathf.Min(value, 1f);
        value = Mathf.Max(value, 0f);

        ProgressImage.DOFillAmount(value, 0.2f);

        // For example, a value of 0.456 shows as "46%".
        ProgressText.text = Math.Round(value * 100)+"%";
    }
}
