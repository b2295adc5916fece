/*
 * Row that shows Label in the child TxtName and runs OnClick when BtnEntity is clicked; Label is
 * read once in Start, so it must be set before then, as UIList does.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIListItem : MonoBehaviour
{
    public string Label;

    public Action OnClick;

    // Use this for initialization
    void Start()
    {
        var textLabel = TransformHelpers.FindCompOn<Text>(transform, "TxtName");
        var btnEntity = TransformHelpers.FindCompOn<Button>(transform, "BtnEntity");
        textLabel.text = Label;

        btnEntity.onClick.AddListener(() =>
        {
            // OnClick is read at click time, so reassigning it later still takes effect.
            if (OnClick != null)
            {
                OnClick();
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
