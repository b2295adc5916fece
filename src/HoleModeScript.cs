/*
 * Debug panel for tuning the galaxy hole effect. Update writes four values to the text fields: the
 * moon-to-camera distance from galaxy_env_paraset, the hole maker light's range, and the _Hole_R
 * and _Hole_exp floats of the galaxy material. Each button adds the number typed in the input
 * field to one of the last three values, or subtracts it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoleModeScript : MonoBehaviour {

    public GameObject galaxy_env_Get;
    public GameObject galaxy_evn_Hole_maker;

    public Text distance_text_Get;
    public InputField inputField_Get; public Text lightRange_text_Get;
    public Text HoleR_text_Get;
    public Text HoleExp_text_Get;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Shows the distance galaxy_env_paraset last stored, which stays unchanged while tracking
        // is lost.
        distance_text_Get.text = string.Empty + galaxy_env_Get.GetComponent<galaxy_env_paraset>().dis_Moon_basicToARCamera;

        lightRange_text_Get.text = "LtRge "+galaxy_evn_Hole_maker.GetComponent<Light>().range;
        HoleR_text_Get.text = "HoleR " + galaxy_env_Get.GetComponent<MeshRenderer>().material.GetFloat("_Hole_R");
        HoleExp_text_Get.text = "HoleExp"+ galaxy_env_Get.GetComponent<MeshRenderer>().material.GetFloat("_Hole_exp");
    }

    public void lightrange_add_button_do()
    {
        // float.Parse uses the current culture and throws on empty or non-numeric text, so the
        // button needs a valid number in the field.
        galaxy_evn_Hole_maker.GetComponent<Light>().range = galaxy_evn_Hole_maker.GetComponent<Light>().range + float.Parse(inputField_Get.text);
    }
    public void lightrange_minus_button_do()
    {
        galaxy_evn_Hole_maker.GetComponent<Light>().range = galaxy_evn_Hole_maker.GetComponent<Light>().range - float.Parse(inputField_Get.text);
    }

    public void HoleR_add_button_do()
    {
        float holeR_now = galaxy_env_Get.GetComponent<MeshRenderer>().material.GetFloat("_Hole_R") + float.Parse(inputField_Get.text);
        // Renderer.material gives this renderer its own material instance, so the change affects
        // only galaxy_env_Get.
        galaxy_env_Get.GetComponent<MeshRenderer>().material.SetFloat("_Hole_R", holeR_now);
    }
    public void HoleR_min_button_do()
    {
        float holeR_now = galaxy_env_Get.GetComponent<MeshRenderer>().material.GetFloat("_Hole_R") - float.Parse(inputField_Get.text);
        galaxy_env_Get.GetComponent<MeshRenderer>().material.SetFloat("_Hole_R", holeR_now);
    }

    public void HoleExp_add_button_do()
    {
        float holeExp_now = galaxy_env_Get.GetComponent<MeshRenderer>().material.GetFloat("_Hole_exp") + float.Parse(inputField_Get.text);
        galaxy_env_Get.GetComponent<MeshRenderer>().material.SetFloat("_Hole_exp", holeExp_now);
    }
    public void HoleExp_min_button_do()
    {
        float holeExp_now = galaxy_env_Get.GetComponent<MeshRenderer>().material.GetFloat("_Hole_exp") - float.Parse(inputField_Get.text);
        galaxy_env_Get.GetComponent<MeshRenderer>().material.SetFloat("_Hole_exp", holeExp_now);
    }
}
