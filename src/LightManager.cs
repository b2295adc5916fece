/*
 * Collects the child lights once, including inactive ones. TurnOn switches them all on under a
 * given parent with the rotation reset, and TurnOff switches them off and detaches them to the
 * scene root.
 */
using UnityEngine;

public class LightManager : MonoBehaviour {
    public static LightManager Default { get; private set; }

    private Light[] lights;

    private void Awake() {
        Default = this;
        lights = GetComponentsInChildren<Light>(true);
    }

    public void TurnOn(Transform parent = null) {
        // Parent first, then rotation reset, so the zero local rotation is relative to the new
        // parent.
        SetParent(parent);
        ResetRotate();
        ForeachLights(l => {
            l.enabled = true;
        });
    }
    public void TurnOff() {
        ForeachLights(l => {
            l.enabled = false;
        });
        SetParent(null);
    }

    /// <summary>
    /// Visits every collected light; a null visitor makes this do nothing.
    /// </summary>
    private void ForeachLights(System.Action<Light> visit) {
        for (int i = 0; i < lights.Length; i++) {
            Light l = lights[i];
            if (visit != null) {
                visit(l);
            }
        }
    }

    public void SetParent(Transform trans) {
        transform.parent = trans;
    }

    public void ResetRotate() {
        transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
}
