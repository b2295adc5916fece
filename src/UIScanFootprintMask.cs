/*
 * Fixed overlay page with one state button that toggles the footprint info panel through the
 * footprint manager; Refresh has nothing to update.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScanFootprintMask : TTUIPage
{

    private Button btnState;

    public UIScanFootprintMask()
        : base(
            UIType.Fixed,
            UIMode.HideOther,
            UICollider.Normal,
            UIFillMode.TopAndBottom
            )
    {
        uiPath = "ui3/UIScanFootprintMask";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        // The button is found by name in the prefab and wired up once, when the page is set up.
        btnState = go.transform.FindNest("BtnState").GetComponent<Button>();
        btnState.onClick.AddListener(() =>
        {
            FootprintManager.Default.ChangeInfoUIState();
        });
    }

    public override void Refresh()
    {

    }

}
