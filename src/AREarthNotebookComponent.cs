/*
 * Supplies a UIScanViewEarthNotebook for the base class to register under Name on Awake.
 */
using UnityEngine;

public class AREarthNotebookComponent : ARSceneComponentBase
{
    protected override void onAwake()
    {
    }

    protected override UIScanViewBase createScanView()
    {
        return new UIScanViewEarthNotebook();
    }
}
