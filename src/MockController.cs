/*
 * Pins the camera to a fixed pose every frame and offers an on-screen button that flips Found,
 * which MockAnchorFinder reports.
 */
using UnityEngine;

public class MockController : MonoBehaviour
{
    public static MockController Default;

    private bool started;

    public GameObject Camera;

    public bool Found { get; private set; }

    private void Start()
    {
        Default = this;
    }

    private void Update()
    {
        Camera.transform.position = new Vector3(16.96443f, 60.24822f, -79.51363f);
        Camera.transform.rotation = Quaternion.Euler(26.882f, -0.6620001f, -4.236f);
    }

    void OnGUI()
    {
        // The button rect is in screen pixels measured from the top-left corner.
        var rect = new Rect(100, 400, 200, 50);
        if (GUI.Button(rect, "Found"))
        {
            Found = !Found;
        }
    }
}
