/*
 * Sets the sibling toggle button on each time LocationManager.Default raises OnLocationTypeRevert.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocationsSwitcher:MonoBehaviour
{
    ToggleButtonBase button;

    void Awake()
    {
        button = GetComponent<ToggleButtonBase>();
        // Subscribes through a lambda, so the handler cannot be removed later.
        LocationManager.Default.OnLocationTypeRevert += (s, e) =>
        {
            SetOn(true);
        };
    }

    public void SetOn(bool on)
    {
        button.SetOn(on, false);
    }
}
