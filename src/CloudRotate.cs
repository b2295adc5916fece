using UnityEngine;

public class CloudRotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Rotates a fixed amount per frame, so speed varies with frame rate.
        transform.Rotate(0, 0.01f, 0);
    }
}
