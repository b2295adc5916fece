/*
 * On Awake, runs the subclass hook onAwake first, then registers the subclass's createScanView
 * result with ScanViewController.Default under Name.
 */
using UnityEngine;

public abstract class ARSceneComponentBase : MonoBehaviour
{
    public string Name;

    private void Awake()
    {
        onAwake();
        // Name is read here, so it must be set before Awake runs, for example as a serialized
        // inspector value.
        registerScanView(Name, createScanView());
    }

    private void registerScanView(string k, UIScanViewBase v)
    {
        ScanViewController.Default.RegisterScanView(k, v);
    }

    protected abstract void onAwake();

    protected abstract UIScanViewBase createScanView();
}
