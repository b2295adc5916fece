using UnityEngine;

public class Progress : MonoBehaviour
{
    /// <summary>
    /// Requires a child named "center", looked up once in Awake.
    /// </summary>
    GameObject centerImage;
	
	// Speed of rotation
	public float RotationSpeed = 10.0f;

    // Use this for initialization
    void Awake()
    {
        centerImage = transform.Find("center").gameObject;
    }

	// Update is called once per frame
	void Update () {
		centerImage.transform.Rotate(0, 0, RotationSpeed * Time.deltaTime);
	}

}
