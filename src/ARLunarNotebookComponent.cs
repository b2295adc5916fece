/*
 * Supplies a UIScanViewLunarNotebook for the base class to register under Name on Awake.
 */
using UnityEngine;

public class ARLunarNotebookComponent : ARSceneComponentBase
{
    protected override void onAwake()
    {
    }

    protected override UIScanViewBase createScanView()
    {
        return new UIScanViewLunarNotebook();
    }
}
