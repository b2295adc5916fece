using UnityEngine;

/// <summary>
/// Copies the rotation of the object named "UI_circle" every frame so this element stays aligned
/// with the ring.
/// </summary>
public class UI_circle_ele_keepUp : MonoBehaviour {
    private GameObject UI_circle_GameObject;
    // Use this for initialization
    void Start () {
        UI_circle_GameObject = GameObject.Find("UI_circle");
    }
	
	// Update is called once per frame
	void Update () {
        gameObject.GetComponent<Transform>().rotation = UI_circle_GameObject.GetComponent<Transform>().rotation;
    }
}
