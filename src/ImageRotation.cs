using UnityEngine;

/// <summary>
/// Spins the object about its Z axis at Speed degrees per second, regardless of frame rate.
/// </summary>
public class ImageRotation : MonoBehaviour
{
    public float Speed = 5f;

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, Speed * Time.deltaTime));

    }
}
