using UnityEngine;

public class SelectBall : SelectItem
{
    public float rotateSpeed = -10;
    // Use this for initialization
    void Start()
    {
    }

    void rotatePerFrame()
    {
        if (Center)
        {
			//之前此方法在部分机型上抖动，这样写就没问题了
			var rotation = Quaternion.AngleAxis(rotateSpeed * Time.deltaTime, transform.up) * transform.rotation;
			transform.rotation = rotation;
        }
    }

    // Update is called once per frame
    void Update()
    {
        rotatePerFrame();
    }
}
