/*
 * Every frame, switches an input field's look between focused and unfocused. While the field is
 * focused, the placeholder is cleared and the text, icon and bold image are recoloured. Otherwise
 * the placeholder gets text in the current language, and the three graphics are dimmed or hidden.
 * The InputField must sit on this same GameObject, because Update reads isFocused from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene_e_bottom_contentmessage_inputField_manager : MonoBehaviour {

	//---------------language - Placeholder---------------
	public GameObject currentPlaceholdere_bottom;
	public GameObject currentPlaceholdere_bottom_text;
	//----------------------------------------------------

	//---------------control the text content while input or no input---------------
	public GameObject currentTexte_bottom;
	public GameObject currentIconImagee_bottom;
	public GameObject currentImageBolde_bottom;
	//-----------------------------------------------------------------------------

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Colours are set on every frame, not only on focus changes, so anything else that changes
		// these colours is overwritten within one frame.
		if (gameObject.GetComponent<InputField> ().isFocused) {
			currentPlaceholdere_bottom.GetComponent<Text> ().text = string.Empty;
			currentTexte_bottom.GetComponent<Text> ().color = new Color(0.729411f,0.995555f,1.0f,1.0f);
			currentIconImagee_bottom.GetComponent<Image> ().color = new Color(0.0f,0.521568f,1.0f,1.0f);
			currentImageBolde_bottom.GetComponent<Image> ().color = new Color(1.0f,1.0f,1.0f,1.0f);
		} 
		else {
			// The placeholder text is an entry in the language-set array, indexed by
			// CurrentLanguageChoose. Both values come from the Astro_LanguageControl_main
			// component on the placeholder-text object, so that index must be inside the array's
			// bounds.
			currentPlaceholdere_bottom.GetComponent<Text> ().text = currentPlaceholdere_bottom_text.GetComponent<Astro_LanguageControl_main> ().Astro_LanguageControl_content.scene_e_bottom_contentmessage_inputField_languageSet[currentPlaceholdere_bottom_text.GetComponent<Astro_LanguageControl_main>().CurrentLanguageChoose]; 
			currentTexte_bottom.GetComponent<Text> ().color = new Color(0.698039f,0.698039f,0.698039f,1.0f);
			// An alpha of 0.4 leaves the icon partly see-through, and the bold image's alpha of 0
			// hides it while the field stays unfocused.
			currentIconImagee_bottom.GetComponent<Image> ().color = new Color(1.0f,1.0f,1.0f,0.4f);
			currentImageBolde_bottom.GetComponent<Image> ().color = new Color(0.0f,0.0f,0.0f,0.0f);
		}
	}
}
