/*
 * Shows and hides the footprint astronaut together with its info panel, and toggles the panel
 * between standing and lowered; the panel starts hidden.
 */
using UnityEngine;

public class FootprintManager : MonoBehaviour {
    public static FootprintManager Default;

    public FootprintAstroMan astroMan;
    public FootprintInfoUI infoUI;

    private bool infoUIStand;

    private void Awake() {
        Default = this;
    }
    // Use this for initialization
    void Start () {
        infoUI.gameObject.SetActive(false);
    }

    public void Show() {
        astroMan.Show();
        infoUI.gameObject.SetActive(true);
    }

    public void Hide() {
        astroMan.Hide();
        infoUI.gameObject.SetActive(false);
    }

    public void ChangeInfoUIState() {
        // Reads the panel's current state and plays the opposite animation, recording the new
        // state in infoUIStand.
        infoUIStand = !infoUI.IsStand();
        if (infoUIStand) {
            infoUI.PlayStand();
        }
        else {
            infoUI.PlayDown();
        }
    }
}
