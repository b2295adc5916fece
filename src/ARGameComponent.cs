/*
 * Supplies a UIScanViewGame for the base class to register on Awake.
 */
using UnityEngine;

public class ARGameComponent : ARSceneComponentBase
{
    protected override void onAwake()
    {
    }

    protected override UIScanViewBase createScanView()
    {
        return new UIScanViewGame();
    }
}
