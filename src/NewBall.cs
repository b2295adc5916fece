/*
 * Rotates around its own up axis at rotateSpeed degrees per second, only while the inherited
 * Center flag is true.
 */
using UnityEngine;

public class NewBall : SelectItem
{

    /// <summary>
    /// Negative by default, so it turns 10 degrees per second in the reverse sense.
    /// </summary>
    public  float rotateSpeed=-10;

    void rotatePerFrame()
    {
        if (Center)
        {
            Quaternion xq = Quaternion.AngleAxis(rotateSpeed * Time.deltaTime, transform.up);
            Quaternion targetRotation = xq * transform.rotation;
            transform.rotation = targetRotation;
        }
    }

    // Update is called once per frame
    void Update()
    {
        rotatePerFrame();
    }
}
