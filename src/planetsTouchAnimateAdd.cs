/*
 * Plays a short bouncing scale animation on its GameObject, restarting whenever the manager raises
 * planetsTouchAnimateAddJudge. Start finds the manager by scene path, builds a seven-key curve and
 * stores the original scale. Update evaluates the curve at the time since the last restart and,
 * after 1.1 s, restores the scale and destroys this component.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Events;
using UnityEngine.UI;


//this script is to define the actions that make the planet obj in scene_a to have actions 
//attatched on planets_Moon_obj
public class planetsTouchAnimateAdd : MonoBehaviour
{
    public AnimationCurve planetsTouchAnimationCurve;
    //for editing planet_moon obj actions
    public GameObject controledGameObjectFrom;
    private float animationStartTime;
    private float animationTimeCounter;
    private float currentAnimateValue;
    private Vector3 pointInfoOBJoriginScale;
    // Start is called before the first frame update

    void Start()
    {
        // The manager must exist at this exact scene path, because Update reads its component
        // every frame.
        controledGameObjectFrom = GameObject.Find("scene_Script_control/planets_manager");
        planetsTouchAnimationCurve = new AnimationCurve();
        // Values alternate between 1 and dips of 0, 0.25 and 0.5 at 0.125 s steps with flat
        // tangents, giving three shrinking bounces that end back at 1 at 0.75 s.
        Keyframe[] touchAnimationKeyFrames = new Keyframe[7];
        touchAnimationKeyFrames[0] = new Keyframe(0f, 1f);
        touchAnimationKeyFrames[0].inTangent = 0f;
        touchAnimationKeyFrames[0].outTangent = 0f;
        touchAnimationKeyFrames[1] = new Keyframe(0.125f, 0f);
        touchAnimationKeyFrames[1].inTangent = 0f;
        touchAnimationKeyFrames[1].outTangent = 0f;
        touchAnimationKeyFrames[2] = new Keyframe(0.25f, 1f);
        touchAnimationKeyFrames[2].inTangent = 0f;
        touchAnimationKeyFrames[2].outTangent = 0f;
        touchAnimationKeyFrames[3] = new Keyframe(0.375f, 0.25f);
        touchAnimationKeyFrames[3].inTangent = 0f;
        touchAnimationKeyFrames[3].outTangent = 0f;
        touchAnimationKeyFrames[4] = new Keyframe(0.5f, 1f);
        touchAnimationKeyFrames[4].inTangent = 0f;
        touchAnimationKeyFrames[4].outTangent = 0f;
        touchAnimationKeyFrames[5] = new Keyframe(0.625f, 0.5f);
        touchAnimationKeyFrames[5].inTangent = 0f;
        touchAnimationKeyFrames[5].outTangent = 0f;
        touchAnimationKeyFrames[6] = new Keyframe(0.75f, 1f);
        touchAnimationKeyFrames[6].inTangent = 0f;
        touchAnimationKeyFrames[6].outTangent = 0f;
        planetsTouchAnimationCurve = new AnimationCurve(touchAnimationKeyFrames);
        planetsTouchAnimationCurve.preWrapMode = WrapMode.Once;
        planetsTouchAnimationCurve.postWrapMode = WrapMode.Once;
        pointInfoOBJoriginScale = this.GetComponent<Transform>().localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared here, so when several instances exist only the first one whose
        // Update sees it restarts.
        if (controledGameObjectFrom.GetComponent<planetsManager_Moon>().planetsTouchAnimateAddJudge)
        {
            animationStartTime = Time.time;
            controledGameObjectFrom.GetComponent<planetsManager_Moon>().planetsTouchAnimateAddJudge = false;
        }
        animationTimeCounter = (Time.time - animationStartTime);
        currentAnimateValue = planetsTouchAnimationCurve.Evaluate(animationTimeCounter);
        this.transform.localScale = new Vector3(currentAnimateValue*pointInfoOBJoriginScale.x, currentAnimateValue * pointInfoOBJoriginScale.y, currentAnimateValue * pointInfoOBJoriginScale.z);

        // Past 1.1 s, which is beyond the last key, the original scale is restored and the
        // component removes itself. Because the start time begins at 0, a component added more
        // than 1.1 s after load with no flag pending removes itself on its first Update.
        if (animationTimeCounter > 1.1f)
        {
            this.transform.localScale = new Vector3(pointInfoOBJoriginScale.x, pointInfoOBJoriginScale.y, pointInfoOBJoriginScale.z);
            Destroy(this);
        }
    }


}
