/*
 * Restyles the sign-in email or username field every frame by its focus. When focused, the
 * placeholder is cleared, the text turns light cyan, the icon blue and the border white. Otherwise
 * the localized placeholder is restored, the text greyed, the icon dimmed to 0.4 alpha and the
 * border made transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene_d_signin_inputField_manager : MonoBehaviour {
 
    public GameObject currentPlaceholder;
    public GameObject currentPlaceholder_text;
    public GameObject currentText;
    public GameObject currentIconImage;
    public GameObject currentImageBold;
	// Use this for initialization
	void Start () {
        
    }

    // Update is called once per frame
    void Update () {
        
        if(this.GetComponent<InputField>().isFocused){
            currentPlaceholder.GetComponent<Text>().text = "";
            currentText.GetComponent<Text>().color = new Color(0.729411f, 0.995555f, 1f, 1);
            currentIconImage.GetComponent<Image>().color = new Color(0, 0.521568f, 1f, 1);
            currentImageBold.GetComponent<Image>().color = new Color(1,1,1,1);
        } else {
            // Uses the userEmail placeholder entry for the chosen language. It is rewritten every
            // unfocused frame, so language changes show at once.
            currentPlaceholder.GetComponent<Text>().text = currentPlaceholder_text.GetComponent<Astro_LanguageControl_main>().Astro_LanguageControl_content.scene_d_signin_userEmail_inputField_Placeholder_languageSet[currentPlaceholder_text.GetComponent<Astro_LanguageControl_main>().CurrentLanguageChoose];
            currentText.GetComponent<Text>().color = new Color(0.698039f, 0.698039f, 0.698039f, 1);
            currentIconImage.GetComponent<Image>().color = new Color(1, 1,1, 0.4f);
            currentImageBold.GetComponent<Image>().color = new Color(0, 0,0, 0);
        }
    }
}
