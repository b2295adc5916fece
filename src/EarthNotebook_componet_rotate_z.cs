using UnityEngine;

public class EarthNotebook_componet_rotate_z : MonoBehaviour
{
    public GameObject notebook_scene;

    // 绕Z轴自转的速度
    public float rotateSpeed;
    //绕Z轴自转的角度
    private float rotateValue;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //绕Z轴自转，每帧自转 帧时 * 速度
        rotateValue = Time.deltaTime * rotateSpeed * notebook_scene.GetComponent<EarthNotebook_scene_animControl>().notebook_scene_aniPlaySpeed;
        // Looks up the anim control each frame; the notebook scene must always have that
        // component.
        transform.Rotate(0, 0, rotateValue, Space.Self);

    }


}
