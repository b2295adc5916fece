/*
 * Restyles an email input field every frame by its focus. When focused, the placeholder is
 * emptied, the text turns light cyan and the border image turns opaque white. Otherwise the
 * localized placeholder is restored, the text greyed and the border made fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene_d_forgotpassword_inputField_manager : MonoBehaviour {


    public GameObject currentPlaceholder;
    public GameObject currentPlaceholder_Text;
    public GameObject currentText;
    public GameObject currentImageBold;
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        
        if (this.GetComponent<InputField>().isFocused) {
            currentPlaceholder.GetComponent<Text>().text = "";
            currentText.GetComponent<Text>().color = new Color(0.729411f,0.995555f,1f, 1);
            currentImageBold.GetComponent<Image>().color = new Color(1, 1,1, 1);
        } else {
            // The placeholder is looked up again every frame from the language table, using the
            // chosen language as the index. A change of language therefore shows up on the next
            // unfocused frame, and the index must be within the table.
            currentPlaceholder.GetComponent<Text>().text = currentPlaceholder_Text.GetComponent<Astro_LanguageControl_main>().Astro_LanguageControl_content.scene_d_signin_forgotPassword_inputField_languageSet[currentPlaceholder_Text.GetComponent<Astro_LanguageControl_main>().CurrentLanguageChoose];
            currentText.GetComponent<Text>().color = new Color(0.698039f, 0.698039f, 0.698039f, 1);
            currentImageBold.GetComponent<Image>().color = new Color(0,0,0,0);
        }
    }
}
