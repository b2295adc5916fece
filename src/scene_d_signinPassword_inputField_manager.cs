/*
 * Restyles a password input field every frame by its focus, like the email fields. When focused,
 * the placeholder is emptied, the text turns light cyan, the icon blue and the border white.
 * Otherwise the localized password placeholder is restored, the text greyed, the icon dimmed and
 * the border hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene_d_signinPassword_inputField_manager : MonoBehaviour {

    public GameObject currentPlaceholderPassword;
    public GameObject currentPlaceholderPassword_text;
    public GameObject currentTextPassword;
    public GameObject currentIconImagePassword;
    public GameObject currentImageBoldPassword;
    // Use this for initialization
    void Start () {
        
    }

    // Update is called once per frame
    void Update () {
        if (this.GetComponent<InputField>().isFocused) {
            currentPlaceholderPassword.GetComponent<Text>().text = "";
            currentTextPassword.GetComponent<Text>().color = new Color(0.729411f, 0.995555f, 1f, 1);
            // While the field is focused the icon is an opaque blue. When unfocused it returns to
            // white at 0.4 alpha.
            currentIconImagePassword.GetComponent<Image>().color = new Color(0, 0.521568f, 1f, 1);
            currentImageBoldPassword.GetComponent<Image>().color = new Color(1, 1,1, 1);
        } else {
            // Reads the password placeholder entry for the chosen language every frame, so the
            // language index must be within the table.
            currentPlaceholderPassword.GetComponent<Text>().text = currentPlaceholderPassword_text.GetComponent<Astro_LanguageControl_main>().Astro_LanguageControl_content.scene_d_signin_userPassword_inputField_Placeholder_languageSet[currentPlaceholderPassword_text.GetComponent<Astro_LanguageControl_main>().CurrentLanguageChoose];
            currentTextPassword.GetComponent<Text>().color = new Color(0.698039f, 0.698039f, 0.698039f, 1);
            currentIconImagePassword.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
            currentImageBoldPassword.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
	}
}
