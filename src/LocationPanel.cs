using UnityEngine;


/// <summary>
/// Holds element references set in the Inspector; renaming a field loses its assignment.
/// </summary>
public class LocationPanel : MonoBehaviour
{

    public GameObject UI_circle_ele_photo;

	public GameObject UI_circle_ele_word;

	public GameObject UI_circle_ele_video;

	public GameObject UI_circle_ele_audio;

    public GameObject UI_circle_ele_disp;
	public GameObject UI_circle_ele_line;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }

}
