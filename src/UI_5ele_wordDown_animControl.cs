/*
 * Animates a five-slot layout in which the centre element can trade places with any of four corner
 * elements. A corner click arms a swap and picks scale factors. Update then drives the matching
 * per-frame step from an animation curve, moving the two objects between fixed slot points and
 * rescaling them. When curve time reaches 1, the finish step swaps the slot references, records
 * the new scales and rebinds click handlers by slot. Only one swap runs at a time, because clicks
 * are dropped until the finish step reopens them.
 */
using UnityEngine;
using Mapbox.Unity;
using UnityEngine.UI;


/// <summary>
/// The UIaddr_* fields track which object currently sits in each slot, while the UI_5ele_* fields
/// keep their Inspector assignment. UI_5ele_3 therefore stays a fixed reference to the element that
/// started in the centre.
/// </summary>
public class UI_5ele_wordDown_animControl : MonoBehaviour 
{
    //UI动画配置
    public AnimationCurve UI_5ele_motion;//动画曲线
    //UI动画状态管理
    bool UI_5ele_motion_is = false;//动画是否正在播放
    /// <summary>
    /// Accumulated curve time. It advances 4 units per second, so a swap lasts about 0.25 s before
    /// reaching 1 and resetting to 0.
    /// </summary>
    float UI_5ele_motion_playedTime;//动画播放时间
    /// <summary>
    /// Selects the swap Update drives: 1 left-up, 2 left-down, 3 right-up, 4 right-down. Any other
    /// value makes Update do nothing even while the playing flag is set.
    /// </summary>
    int UI_5ele_motion_stateControl;//状态
    /// <summary>
    /// Gate for new clicks. It is cleared when a swap is armed and set again only by a finish step,
    /// separately from the playing flag that Update clears.
    /// </summary>
    bool UI_5ele_motion_isfinish = true;//动画是否已经播放完
    //UI动画物体
    public GameObject UI_5ele_1, UI_5ele_2, UI_5ele_3, UI_5ele_4, UI_5ele_5;

    //寻址系统
    GameObject UIaddr_LeftUp,UIaddr_LeftDown,UIaddr_Main,UIaddr_RightUp,UIaddr_RightDown;
    //位置resume
    Vector3 UIaddr_LeftUp_pos,UIaddr_LeftDown_pos,UIaddr_Main_pos,UIaddr_RightUp_pos,UIaddr_RightDown_pos;//各槽位目标位置记忆
    //大小resume
    Vector3 UIaddr_LeftUp_scale,UIaddr_LeftDown_scale,UIaddr_Main_scale,UIaddr_RightUp_scale,UIaddr_RightDown_scale;
    //缩放倍数
    float   smallerValue;   
    /// <summary>
    /// Divisor applied to the centre occupant's scale and multiplier applied to the corner
    /// occupant's scale during a swap. A click method sets both before the animation starts.
    /// </summary>
    float   biggerValue;

    //刷新点击回调
    void resetClickCallback(GameObject go, System.Action cb)
    {
        // Each of the five objects must carry a LocationViewerItem. Otherwise GetComponent returns
        // null and the assignment throws.
        LocationViewerItem temp = go.GetComponent<LocationViewerItem>();
        temp.OnClicked = cb;
    }
    void refreshClickCallback()
    {
        // Handlers are bound by current slot, not by object. After a swap, the object that moved
        // into a corner answers with that corner's swap, and the new centre occupant loses its old
        // handler.
        resetClickCallback(UIaddr_LeftUp, clickLeftUp);
        resetClickCallback(UIaddr_LeftDown, clickLeftDown);
        resetClickCallback(UIaddr_RightUp, clickRightUp);
        resetClickCallback(UIaddr_RightDown, clickRightDown);
        // The centre occupant gets a no-op, so clicking it starts no swap.
        resetClickCallback(UIaddr_Main, ()=>{ });
    }
    // Use this for initialization
    void Start () 
    {
        //first setting
        UIaddr_LeftUp       = UI_5ele_1;
        // UI_5ele_3 starts in the centre slot, which the scale-factor choice in the click methods
        // relies on.
        UIaddr_LeftDown     = UI_5ele_2;   
        UIaddr_Main         = UI_5ele_3; 
        UIaddr_RightUp      = UI_5ele_4; 
        UIaddr_RightDown    = UI_5ele_5; 
        //pos store
        UIaddr_LeftUp_pos   = UI_5ele_1.GetComponent<Transform>().localPosition; 
        // Slot points are recorded once and stay fixed. Each swap moves objects between these
        // stored points, not from wherever the transforms currently are.
        UIaddr_LeftDown_pos = UI_5ele_2.GetComponent<Transform>().localPosition; 
        UIaddr_Main_pos     = UI_5ele_3.GetComponent<Transform>().localPosition; 
        UIaddr_RightUp_pos  = UI_5ele_4.GetComponent<Transform>().localPosition; 
        UIaddr_RightDown_pos= UI_5ele_5.GetComponent<Transform>().localPosition; 
        //scale store
        UIaddr_LeftUp_scale   = UI_5ele_1.GetComponent<Transform>().localScale; 
        // Starting scale per slot. Unlike positions, these are overwritten after each swap with
        // the scale the moved object ended at.
        UIaddr_LeftDown_scale = UI_5ele_2.GetComponent<Transform>().localScale; 
        UIaddr_Main_scale     = UI_5ele_3.GetComponent<Transform>().localScale; 
        UIaddr_RightUp_scale  = UI_5ele_4.GetComponent<Transform>().localScale; 
        UIaddr_RightDown_scale= UI_5ele_5.GetComponent<Transform>().localScale; 
        //回调刷新
        refreshClickCallback();
    }
	
	// Update is called once per frame
	void Update () 
    {
        //被激活，动画
        if (UI_5ele_motion_is == true)
        {
			//动画处理
            UI_5ele_motion_playedTime = UI_5ele_motion_playedTime + Time.deltaTime * 4f;
            // The curve output is the factor for every Lerp in the step methods. Mathf.Lerp clamps
            // it to 0..1, so curve overshoot is flattened.
            float valueControl = UI_5ele_motion.Evaluate(UI_5ele_motion_playedTime);
            //左上
            if(UI_5ele_motion_stateControl == 1)
            {
                clickLeftUpDo(smallerValue,  biggerValue,  valueControl);
                // The step runs once more in the frame that crosses 1, so the final pose uses the
                // curve at that time. For example, 0.96 plus one 60 fps frame (about 0.067) gives
                // roughly 1.027.
                if (UI_5ele_motion_playedTime >= 1.0f)
                {
                    clickLeftUpDoFinish();
                    UI_5ele_motion_playedTime = 0f;
                    UI_5ele_motion_is = false;
                }
            }
            //左下
            if(UI_5ele_motion_stateControl == 2)
            {
                clickLeftDownDo(smallerValue,  biggerValue,  valueControl);
                if (UI_5ele_motion_playedTime >= 1.0f)
                {
                    clickLeftDownDoFinish();
                    UI_5ele_motion_playedTime = 0f;
                    UI_5ele_motion_is = false;
                }
            }
            //右上
            if(UI_5ele_motion_stateControl == 3)
            {
                clickRightUpDo(smallerValue,  biggerValue,  valueControl);
                if (UI_5ele_motion_playedTime >= 1.0f)
                {
                    clickRightUpDoFinish();
                    UI_5ele_motion_playedTime = 0f;
                    UI_5ele_motion_is = false;
                }
            }
            //右下
            if(UI_5ele_motion_stateControl == 4)
            {
                clickRightDownDo(smallerValue,  biggerValue,  valueControl);
                if (UI_5ele_motion_playedTime >= 1.0f)
                {
                    clickRightDownDoFinish();
                    UI_5ele_motion_playedTime = 0f;
                    UI_5ele_motion_is = false;
                }
            }
        }
    }
    /// <summary>
    /// Arms a swap between the centre and left-up slots. While a swap is running the click is
    /// silently dropped.
    /// </summary>
    public void clickLeftUp()
    {
        if (UI_5ele_motion_isfinish == true)
        {
            // The factors keep UI_5ele_3 in proportion. Leaving the centre it shrinks by 1.8 while
            // the incoming object grows by 1.2; returning, it grows by 1.8 while the outgoing one
            // shrinks by 1.2. Example: centre 1 and corner 0.5 become 1/1.8 ≈ 0.556 and 0.6, and
            // swapping back gives 0.556 × 1.8 = 1 and 0.6 / 1.2 = 0.5.
            if (UIaddr_Main == UI_5ele_3)
            {
                smallerValue = 1.8f;
                biggerValue = 1.2f;
            }
            else if (UIaddr_LeftUp == UI_5ele_3)
            {
                smallerValue = 1.2f;
                biggerValue = 1.8f;
            }
            else
            {
                // Neither slot holds UI_5ele_3. Every other object gained ×1.2 on entering the
                // centre, so dividing by 1.2 on leaving returns it to its corner size.
                smallerValue = 1.2f;
                biggerValue = 1.2f;
            }

            // Setting these three fields together hands control to Update on the next frame. The
            // curve time is already 0, either initially or from the previous finish.
            UI_5ele_motion_is = true;
            UI_5ele_motion_stateControl = 1;
            UI_5ele_motion_isfinish = false;
        }
    }
    /// <summary>
    /// Per-frame left-up step: the centre occupant travels from the centre point to the left-up
    /// point while its scale goes from the slot scale to that scale divided by the divisor. The
    /// left-up occupant travels the reverse way while growing by the multiplier. Every frame is
    /// computed fresh from stored slot values and t, so nothing accumulates between frames.
    /// </summary>
    void clickLeftUpDo(float smallerValue, float biggerValue, float valueControl)
    {
        //移动
        UIaddr_Main.GetComponent<Transform>().localPosition = new Vector3(
                        Mathf.Lerp(UIaddr_Main_pos.x,    UIaddr_LeftUp_pos.x,   valueControl),
                        Mathf.Lerp(UIaddr_Main_pos.y,    UIaddr_LeftUp_pos.y,   valueControl),
                        Mathf.Lerp(UIaddr_Main_pos.z,    UIaddr_LeftUp_pos.z,   valueControl));
        //缩放
        UIaddr_Main.GetComponent<Transform>().localScale = new Vector3(
                        Mathf.Lerp(UIaddr_Main_scale.x,     UIaddr_Main_scale.x / smallerValue,     valueControl),
                        Mathf.Lerp(UIaddr_Main_scale.y,     UIaddr_Main_scale.y  / smallerValue,    valueControl),
                        Mathf.Lerp(UIaddr_Main_scale.z,     UIaddr_Main_scale.z / smallerValue,     valueControl));
        //移动
        UIaddr_LeftUp.GetComponent<Transform>().localPosition = new Vector3(
                        Mathf.Lerp(UIaddr_LeftUp_pos.x,     UIaddr_Main_pos.x,      valueControl),
                        Mathf.Lerp(UIaddr_LeftUp_pos.y,     UIaddr_Main_pos.y,      valueControl),
                        Mathf.Lerp(UIaddr_LeftUp_pos.z,     UIaddr_Main_pos.z,      valueControl));
        //缩放
        UIaddr_LeftUp.GetComponent<Transform>().localScale = new Vector3(
                        Mathf.Lerp(UIaddr_LeftUp_scale.x,   UIaddr_LeftUp_scale.x    * biggerValue,     valueControl),
                        Mathf.Lerp(UIaddr_LeftUp_scale.y,   UIaddr_LeftUp_scale.y    * biggerValue,     valueControl),
                        Mathf.Lerp(UIaddr_LeftUp_scale.z,   UIaddr_LeftUp_scale.z    * biggerValue,     valueControl));
    }
    /// <summary>
    /// Completes the left-up swap by exchanging the two slot references, so each stored slot point
    /// now names the object that arrived there.
    /// </summary>
    void clickLeftUpDoFinish()
    {
        GameObject changeGO;
        changeGO            = UIaddr_Main;
        UIaddr_Main         = UIaddr_LeftUp;
            // The scale is read back from the transform, not computed, so the new slot scale is
            // whatever the last step frame produced.
            UIaddr_Main_scale   = UIaddr_Main.GetComponent<Transform>().localScale; //尺寸永久更改
        UIaddr_LeftUp       = changeGO;
            UIaddr_LeftUp_scale = changeGO.GetComponent<Transform>().localScale; //尺寸永久更改
        // Reopens clicks, while Update clears the playing flag and resets the curve time right
        // after this returns. The rebinding below must follow the reference swap so handlers match
        // the new occupants.
        UI_5ele_motion_isfinish = true;
        //回调刷新
        refreshClickCallback();
    }
    /// <summary>
    /// Same gating and factor choice as clickLeftUp, but for the left-down slot. State 2 routes
    /// Update to the left-down step.
    /// </summary>
    public void clickLeftDown()
    {
        if (UI_5ele_motion_isfinish == true)
        {
            if (UIaddr_Main == UI_5ele_3)
            {
                smallerValue = 1.8f;
                biggerValue = 1.2f;
            }
            else if (UIaddr_LeftDown == UI_5ele_3)
            {
                smallerValue = 1.2f;
                biggerValue = 1.8f;
            }
            else
            {
                smallerValue = 1.2f;
                biggerValue = 1.2f;
            }

            UI_5ele_motion_is = true;
            UI_5ele_motion_stateControl = 2;
            UI_5ele_motion_isfinish = false;
        }
    }
    /// <summary>
    /// Mirror of the left-up step, using the left-down point and scale. The shadowing parameters
    /// carry the factors chosen by clickLeftDown.
    /// </summary>
    void clickLeftDownDo(float smallerValue, float biggerValue, float valueControl)
    {
        //移动
        UIaddr_Main.GetComponent<Transform>().localPosition = new Vector3(
                        Mathf.Lerp(UIaddr_Main_pos.x,    UIaddr_LeftDown_pos.x,   valueControl),
                        Mathf.Lerp(UIaddr_Main_pos.y,    UIaddr_LeftDown_pos.y,   valueControl),
                        Mathf.Lerp(UIaddr_Main_pos.z,    UIaddr_LeftDown_pos.z,   valueControl));
        //缩放
        UIaddr_Main.GetComponent<Transform>().localScale = new Vector3(
                        Mathf.Lerp(UIaddr_Main_scale.x,     UIaddr_Main_scale.x / smallerValue,     valueControl),
                        Mathf.Lerp(UIaddr_Main_scale.y,     UIaddr_Main_scale.y  / smallerValue,    valueControl),
                        Mathf.Lerp(UIaddr_Main_scale.z,     UIaddr_Main_scale.z / smallerValue,     valueControl));
        //移动
        UIaddr_LeftDown.GetComponent<Transform>().localPosition = new Vector3(
                        Mathf.Lerp(UIaddr_LeftDown_pos.x,     UIaddr_Main_pos.x,      valueControl),
                        Mathf.Lerp(UIaddr_LeftDown_pos.y,     UIaddr_Main_pos.y,      valueControl),
                        Mathf.Lerp(UIaddr_LeftDown_pos.z,     UIaddr_Main_pos.z,      valueControl));
        //缩放
        UIaddr_LeftDown.GetComponent<Transform>().localScale = new Vector3(
                        Mathf.Lerp(UIaddr_LeftDown_scale.x,   UIaddr_LeftDown_scale.x * biggerValue,     valueControl),
                        Mathf.Lerp(UIaddr_LeftDown_scale.y,   UIaddr_LeftDown_scale.y * biggerValue,     valueControl),
                        Mathf.Lerp(UIaddr_LeftDown_scale.z,   UIaddr_LeftDown_scale.z * biggerValue,     valueControl));
    }
    /// <summary>
    /// Exchanges the centre and left-down references and re-reads both scales from the transforms,
    /// as the left-up finish does.
    /// </summary>
    void clickLeftDownDoFinish()
    {
        GameObject changeGO;
        changeGO            = UIaddr_Main;
        UIaddr_Main         = UIaddr_LeftDown;
            UIaddr_Main_scale   = UIaddr_Main.GetComponent<Transform>().localScale; //尺寸永久更改
        UIaddr_LeftDown     = changeGO;
            UIaddr_LeftDown_scale = changeGO.GetComponent<Transform>().localScale;  //尺寸永久更改
        UI_5ele_motion_isfinish = true;

        //回调刷新
        refreshClickCallback();
    }
    /// <summary>
    /// Same gating and factor choice as clickLeftUp, for the right-up slot. State 3 routes Update
    /// to the right-up step.
    /// </summary>
    public void clickRightUp()
    {
        if (UI_5ele_motion_isfinish == true)
        {
            if (UIaddr_Main == UI_5ele_3)
            {
                smallerValue = 1.8f;
                biggerValue = 1.2f;
            }
            else if (UIaddr_RightUp == UI_5ele_3)
            {
                smallerValue = 1.2f;
                biggerValue = 1.8f;
            }
            else
            {
                smallerValue = 1.2f;
                biggerValue = 1.2f;
            }

            UI_5ele_motion_is = true;
            UI_5ele_motion_stateControl = 3;
            UI_5ele_motion_isfinish = false;
        }
    }
    /// <summary>
    /// Mirror of the left-up step, using the right-up point and scale. The centre occupant ends at
    /// the right-up point, reduced by the divisor.
    /// </summary>
    void clickRightUpDo(float smallerValue, float biggerValue, float valueControl)
    {
        //移动
        UIaddr_Main.GetComponent<Transform>().localPosition = new Vector3(
                        Mathf.Lerp(UIaddr_Main_pos.x,    UIaddr_RightUp_pos.x,   valueControl),
                        Mathf.Lerp(UIaddr_Main_pos.y,    UIaddr_RightUp_pos.y,   valueControl),
                        Mathf.Lerp(UIaddr_Main_pos.z,    UIaddr_RightUp_pos.z,   valueControl));
        //缩放
        UIaddr_Main.GetComponent<Transform>().localScale = new Vector3(
                        Mathf.Lerp(UIaddr_Main_scale.x,     UIaddr_Main_scale.x / smallerValue,     valueControl),
                        Mathf.Lerp(UIaddr_Main_scale.y,     UIaddr_Main_scale.y  / smallerValue,    valueControl),
                        Mathf.Lerp(UIaddr_Main_scale.z,     UIaddr_Main_scale.z / smallerValue,     valueControl));
        //移动
        UIaddr_RightUp.GetComponent<Transform>().localPosition = new Vector3(
                        Mathf.Lerp(UIaddr_RightUp_pos.x,     UIaddr_Main_pos.x,      valueControl),
                        Mathf.Lerp(UIaddr_RightUp_pos.y,     UIaddr_Main_pos.y,      valueControl),
                        Mathf.Lerp(UIaddr_RightUp_pos.z,     UIaddr_Main_pos.z,      valueControl));
        //缩放
        UIaddr_RightUp.GetComponent<Transform>().localScale = new Vector3(
                        Mathf.Lerp(UIaddr_RightUp_scale.x,   UIaddr_RightUp_scale.x * biggerValue,     valueControl),
                        Mathf.Lerp(UIaddr_RightUp_scale.y,   UIaddr_RightUp_scale.y * biggerValue,     valueControl),
                        Mathf.Lerp(UIaddr_RightUp_scale.z,   UIaddr_RightUp_scale.z * biggerValue,     valueControl));
    }
    /// <summary>
    /// Exchanges the centre and right-up references. The right-up scale is re-read from the object
    /// just moved out of the centre, so it keeps its reduced size.
    /// </summary>
    void clickRightUpDoFinish()
    {
        GameObject changeGO;
        changeGO            = UIaddr_Main;
        UIaddr_Main         = UIaddr_RightUp;
            UIaddr_Main_scale   = UIaddr_Main.GetComponent<Transform>().localScale; //尺寸永久更改
        UIaddr_RightUp      = changeGO;
            UIaddr_RightUp_scale = changeGO.GetComponent<Transform>().localScale;
        UI_5ele_motion_isfinish = true;

        //回调刷新
        refreshClickCallback();
    }
    /// <summary>
    /// Same gating and factor choice as clickLeftUp, for the right-down slot. State 4 routes Update
    /// to the right-down step.
    /// </summary>
    public void clickRightDown()
    {
        if (UI_5ele_motion_isfinish == true)
        {
            if (UIaddr_Main == UI_5ele_3)
            {
                smallerValue = 1.8f;
                biggerValue = 1.2f;
            }
            else if (UIaddr_RightDown == UI_5ele_3)
            {
                smallerValue = 1.2f;
                biggerValue = 1.8f;
            }
            else
            {
                smallerValue = 1.2f;
                biggerValue = 1.2f;
            }

            UI_5ele_motion_is = true;
            UI_5ele_motion_stateControl = 4;
            UI_5ele_motion_isfinish = false;
        }
    }
    /// <summary>
    /// Mirror of the left-up step, using the right-down point and scale. The right-down occupant
    /// grows by the multiplier on its way to the centre.
    /// </summary>
    void clickRightDownDo(float smallerValue, float biggerValue, float valueControl)
    {
        //移动
        UIaddr_Main.GetComponent<Transform>().localPosition = new Vector3(
                        Mathf.Lerp(UIaddr_Main_pos.x,    UIaddr_RightDown_pos.x,   valueControl),
                        Mathf.Lerp(UIaddr_Main_pos.y,    UIaddr_RightDown_pos.y,   valueControl),
                        Mathf.Lerp(UIaddr_Main_pos.z,    UIaddr_RightDown_pos.z,   valueControl));
        //缩放
        UIaddr_Main.GetComponent<Transform>().localScale = new Vector3(
                        Mathf.Lerp(UIaddr_Main_scale.x,     UIaddr_Main_scale.x / smallerValue,     valueControl),
                        Mathf.Lerp(UIaddr_Main_scale.y,     UIaddr_Main_scale.y  / smallerValue,    valueControl),
                        Mathf.Lerp(UIaddr_Main_scale.z,     UIaddr_Main_scale.z / smallerValue,     valueControl));
        //移动
        UIaddr_RightDown.GetComponent<Transform>().localPosition = new Vector3(
                        Mathf.Lerp(UIaddr_RightDown_pos.x,     UIaddr_Main_pos.x,      valueControl),
                        Mathf.Lerp(UIaddr_RightDown_pos.y,     UIaddr_Main_pos.y,      valueControl),
                        Mathf.Lerp(UIaddr_RightDown_pos.z,     UIaddr_Main_pos.z,      valueControl));
        //缩放
        UIaddr_RightDown.GetComponent<Transform>().localScale = new Vector3(
                        Mathf.Lerp(UIaddr_RightDown_scale.x,   UIaddr_RightDown_scale.x * biggerValue,     valueControl),
                        Mathf.Lerp(UIaddr_RightDown_scale.y,   UIaddr_RightDown_scale.y * biggerValue,     valueControl),
                        Mathf.Lerp(UIaddr_RightDown_scale.z,   UIaddr_RightDown_scale.z * biggerValue,     valueControl));
    }
    /// <summary>
    /// Exchanges the centre and right-down references, stores both current scales, reopens clicks
    /// and rebinds handlers, matching the other three finish steps.
    /// </summary>
    void clickRightDownDoFinish()
    {
        GameObject changeGO;
        changeGO            = UIaddr_Main;
        UIaddr_Main         = UIaddr_RightDown;
            UIaddr_Main_scale   = UIaddr_Main.GetComponent<Transform>().localScale; //尺寸永久更改
        UIaddr_RightDown    = changeGO;
            UIaddr_RightDown_scale = changeGO.GetComponent<Transform>().localScale; //尺寸永久更改
        UI_5ele_motion_isfinish = true;

        //回调刷新
        refreshClickCallback();
    }
}
