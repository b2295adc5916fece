/*
 * Declares a Normal-type page loaded from ui/UIBindEntity whose Awake and Refresh hooks are empty.
 */
using DordeZo;
using DordeZo.Services;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UIBindEntity : TTUIPage
{
    public UIBindEntity() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal,
        UIFillMode.TopAndBottom)
    {
        uiPath = "ui/UIBindEntity";
    }

    public override void Awake(GameObject go)
    {

    }

    public override void Refresh()
    {

    }
}
