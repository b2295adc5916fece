using UnityEngine;

/// <summary>
/// Spins a planet model about its own up axis. Each new material fades the key-light luminance up
/// over ShowActionTime seconds.
/// </summary>
public class PlanetPreview : MonoBehaviour
{
    public int Speed = -5;
    public Vector3 LightPos;

    private float defaultLightNum;

    public float ShowActionTime = 1;
    private float startLightNum;

    private float lastShowTime;
    private bool onShow = false;

    private void rotatePerFrame()
    {
        // AngleAxis takes degrees, so Speed is degrees per second; a negative value reverses the
        // spin.
        Quaternion deltaQ = Quaternion.AngleAxis(Speed * Time.deltaTime, transform.up);
        Quaternion newQuat = deltaQ * transform.rotation;
        transform.rotation = newQuat;
    }

    public void RefreshMaterial(Material mat)
    {
        // The target luminance is read from the material before it is assigned, so the fade ends
        // at the material's own value.
        defaultLightNum = mat.GetFloat("_KeyLightLum");
        mat.SetVector("_KeyLightDir", LightPos);
        this.GetComponent<Renderer>().material = mat;
        callShow();
    }


    // Update is called once per frame
    void Update()
    {
        rotatePerFrame();

        updateShow();
    }

    private void updateShow()
    {
        if (!onShow)
        {
            return;
        }

        // per rises from 0 toward 1 as lastShowTime counts down: with ShowActionTime 1, per is 0.5
        // after 0.5 s. It is computed before the decrement, so the first frame uses 0.
        float per = (ShowActionTime - lastShowTime) / ShowActionTime;

        if (per >= 1)
        {
            per = 1;
            onShow = false;
        }

        lastShowTime -= Time.deltaTime;
        if (lastShowTime < 0)
        {
            lastShowTime = 0;
        }

        float val = Mathf.Lerp(startLightNum, defaultLightNum, per);
        GetComponent<Renderer>().material.SetFloat("_KeyLightLum", val);
    }

    private void callShow()
    {
        onShow = true;
        lastShowTime = ShowActionTime;
    }

}
