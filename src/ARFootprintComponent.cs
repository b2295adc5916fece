/*
 * Supplies a UIScanViewFootprint for the base class to register under Name on Awake.
 */
using UnityEngine;

public class ARFootprintComponent : ARSceneComponentBase
{
    protected override void onAwake()
    {
    }

    protected override UIScanViewBase createScanView()
    {
        return new UIScanViewFootprint();
    }
}
