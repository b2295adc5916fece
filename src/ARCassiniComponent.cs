/*
 * Supplies a UIScanViewCassini for the base class to register, and keeps the attachment object
 * active while this component is enabled, putting back its earlier active state on disable.
 */
using UnityEngine;

public class ARCassiniComponent : ARSceneComponentBase
{
    public GameObject attachment;

    protected override void onAwake()
    {
    }

    protected override UIScanViewBase createScanView()
    {
        return new UIScanViewCassini();
    }

    private bool lastActive;

    private void OnEnable()
    {
        // Records the state before forcing it on, so that OnDisable can restore it exactly.
        lastActive = attachment.activeSelf;
        attachment.SetActive(true);
    }

    private void OnDisable()
    {
        attachment.SetActive(lastActive);
    }
}
