using UnityEngine;

public class LocationViewerItem : MonoBehaviour
{        
    /// <summary>
    /// Fires on mouse release over this object's collider; it can be set but not read from outside.
    /// </summary>
    public System.Action OnClicked { private get; set; }
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

    void OnMouseUp()
    {
        if (OnClicked != null)
        {
            OnClicked();
        }
    }
}
