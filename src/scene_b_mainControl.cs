/*
 * Makes a star background UI image follow a tracked planet. Start hides the tutorial scan text and
 * shows the logo text. Each Update then reads the tracking flag from track_do_script on another
 * object. While that flag is true, the planet's world position is projected through the main
 * camera, and the image is moved to that screen point and scaled by its depth.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class scene_b_mainControl : MonoBehaviour {

    /// <summary>
    /// Cached tracking state. Update overwrites it every frame from track_do_script.trackjudge.
    /// </summary>
    private bool runingTracking = false;

    public GameObject scene_b_tutoria_scanimage_text_Get;

    public GameObject scene_b_logo_a_text_object;

    //Texture to image scale=====================
    public GameObject trackState_Get_ComputeBGScale;
    public GameObject scene_b_starbg_image_Get_ComputeBGScale;

    private Vector3 scene_b_starbg_image_position_to_camera = new Vector3();

    private float scene_b_starbg_image_scale_value = 0;

    public GameObject mainCamera_Get_ComputeBGScale;

    public GameObject planet_Get_ComputeBGScale;
    private Vector3 defaultScene_b_starbg_pos = new Vector3(0, -1200, 0);
    private Vector3 defaultScene_b_starbg_scale = new Vector3(1,1,1);
    //=========================

    private int scene_b_logo_a_text_object_AlphaAnimateCount = 0;

    //=========回到菜单界面
    public GameObject scene_c_mainmenu_image_button_Get;
    public GameObject scene_b_scanimage_a_image_Get;
    //=======
    public GameObject scene_b_scanimage_a_image;
    public GameObject scene_b_scanimage_b_image;
    public GameObject scene_b_scanimage_c_image;
    public GameObject scene_b_scanimage_d_image;

    public float scene_b_scanimage_a_image_speed = -3.5f;
    public float scene_b_scanimage_b_image_speed = -7f;
    public float scene_b_scanimage_c_image_speed = 7f;
    public float scene_b_scanimage_d_image_speed = 13f;

    // Use this for initialization
    void Start () {
        scene_b_tutoria_scanimage_text_Get.SetActive(false);
        scene_b_logo_a_text_object.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
        runingTracking = trackState_Get_ComputeBGScale.GetComponent<track_do_script>().trackjudge;
        if(runingTracking){
            scene_b_starbg_image_position_to_camera = mainCamera_Get_ComputeBGScale.GetComponent<Camera>().WorldToScreenPoint(planet_Get_ComputeBGScale.GetComponent<Transform>().position);
            // The scale is 285 divided by the camera depth: at z = 285 it is 1, and at z = 570 it
            // is 0.5. At z = 0 the float division gives infinity.
            scene_b_starbg_image_scale_value = 1 / (scene_b_starbg_image_position_to_camera.z / 285.0f);

            // Uses the projected screen x and y, drops y by 6 and zeroes z, so the image sits just
            // under the planet's projected point.
            scene_b_starbg_image_Get_ComputeBGScale.GetComponent<RectTransform>().position = new Vector3(scene_b_starbg_image_position_to_camera.x, scene_b_starbg_image_position_to_camera.y - 6.0f, 0);
            scene_b_starbg_image_Get_ComputeBGScale.GetComponent<RectTransform>().localScale = new Vector3(scene_b_starbg_image_scale_value, scene_b_starbg_image_scale_value, 1);
        }
    }

    /// <summary>
    /// Update replaces this field from track_do_script on the next frame, so a value pushed here
    /// only lasts until then.
    /// </summary>
    public void push_runingTracking_to_scene_b_mainControl(bool runingTracking) {
        this.runingTracking = runingTracking;
    }
}
