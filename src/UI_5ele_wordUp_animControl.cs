/*
 * Runs a five-slot carousel of UI elements: clicking one of the four outer elements swaps it with
 * the centre element in a short curve-driven animation, and every frame five line models are
 * stretched from a fixed point to each element. Start records each slot's fixed position and the
 * starting scale of its occupant. A public click method records the scale factors and a state
 * number, and Update then advances the animation each frame. The matching finish method swaps the
 * slot references, stores the new baseline scales and re-binds the click callbacks. A new click is
 * ignored until the current swap has finished.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects all five element fields, all five line-model fields and the curve to be set in the
/// Inspector, and each element to carry a LocationViewerItem.
/// </summary>
public class UI_5ele_wordUp_animControl : MonoBehaviour {
    /// <summary>
    /// Sampled with the animation time, which runs from 0 up to at least 1, to give the blend
    /// weight used by every Lerp during a swap.
    /// </summary>
    public AnimationCurve UI_5ele_motion;
    /// <summary>
    /// True while Update should advance a swap; it is cleared only after the finish step has run.
    /// </summary>
    bool UI_5ele_motion_is = false;
    /// <summary>
    /// Gate for the four public click methods: it is false from the click until the finish step, so
    /// a click during a swap changes nothing.
    /// </summary>
    bool UI_5ele_motion_isfinish = true;
    /// <summary>
    /// Animation clock; it grows four times faster than real time, so a swap ends about a quarter
    /// second after it starts.
    /// </summary>
    float UI_5ele_motion_playedTime = 0f;
    /// <summary>
    /// Selects which swap Update drives: 1 left-up, 2 left-down, 3 right-up, 4 right-down. It is
    /// not cleared afterwards, which is harmless because Update checks it only while a swap is
    /// active.
    /// </summary>
    int UI_5ele_motion_stateControl;

    /// <summary>
    /// The five elements in their starting order; Start places 1, 2, 3, 4 and 5 in the left-up,
    /// left-down, main, right-up and right-down slots.
    /// </summary>
    public GameObject UI_5ele_1;
    public GameObject UI_5ele_2;
    public GameObject UI_5ele_3;
    public GameObject UI_5ele_4;
    public GameObject UI_5ele_5;

    /// <summary>
    /// Which element currently sits in each slot; the finish methods swap these references, so they
    /// drift away from the UI_5ele_N fields.
    /// </summary>
    GameObject UIaddr_LeftUp;
    GameObject UIaddr_LeftDown;
    GameObject UIaddr_Main;
    GameObject UIaddr_RightUp;
    GameObject UIaddr_RightDown;
    /// <summary>
    /// Fixed slot positions taken once in Start and never rewritten, so swapped elements always
    /// land on the same screen spots.
    /// </summary>
    Vector3 UIaddr_LeftUp_pos;
    Vector3 UIaddr_LeftDown_pos;
    Vector3 UIaddr_Main_pos;
    Vector3 UIaddr_RightUp_pos;
    Vector3 UIaddr_RightDown_pos;
    /// <summary>
    /// Baseline scale of the element now in each slot; each swap lerps from these, and the finish
    /// methods reload the two entries that changed.
    /// </summary>
    Vector3 UIaddr_LeftUp_scale;
    Vector3 UIaddr_LeftDown_scale;
    Vector3 UIaddr_Main_scale;
    Vector3 UIaddr_RightUp_scale;
    Vector3 UIaddr_RightDown_scale;


    /// <summary>
    /// Divisor for the element leaving the centre and multiplier for the element entering it; both
    /// are set on each accepted click and passed to the Do method every frame.
    /// </summary>
    float smallerValue;
    float biggerValue;

    
    /// <summary>
    /// This object's local x scale, read every frame so the line models keep their intended size
    /// however the parent is scaled.
    /// </summary>
    float UI_5ele_wordUp_line_scale = 1;
    /// <summary>
    /// World-space point every line model starts from and points away from.
    /// </summary>
    public Vector3 locationPos;
    /// <summary>
    /// One line model per element, tied to the element rather than the slot, so each line follows
    /// its element through swaps.
    /// </summary>
    public GameObject UI_5ele_1_wordUp_line_model;
    public GameObject UI_5ele_2_wordUp_line_model;
    public GameObject UI_5ele_3_wordUp_line_model;
    public GameObject UI_5ele_4_wordUp_line_model;
    public GameObject UI_5ele_5_wordUp_line_model;
    /// <summary>
    /// Thickness factor: multiplied by the distance to give the x and y scale of each line model.
    /// </summary>
    public float UI_5ele_wordUp_line_R;
    /// <summary>
    /// Distance from locationPos to each element, recomputed every frame.
    /// </summary>
    float UI_5ele_1_wordUp_line_model_scaleY;
    float UI_5ele_2_wordUp_line_model_scaleY;
    float UI_5ele_3_wordUp_line_model_scaleY;
    float UI_5ele_4_wordUp_line_model_scaleY;
    float UI_5ele_5_wordUp_line_model_scaleY;

    static Action wd;

    /// <summary>
    /// Throws if the object has no LocationViewerItem, because the null result is dereferenced.
    /// </summary>
    void resetClickCallback(GameObject go, System.Action cb) {
        LocationViewerItem exec = go.GetComponent<LocationViewerItem>();
        exec.OnClicked = cb;
    }
    /// <summary>
    /// Must run again after every swap: the slot fields now point at different objects, so each
    /// element's handler has to match the slot it sits in.
    /// </summary>
    void refreshClickCallback() {

        resetClickCallback(UIaddr_LeftUp, clickLeftUp);
        resetClickCallback(UIaddr_LeftDown, clickLeftDown);
        resetClickCallback(UIaddr_RightUp, clickRightUp);
        resetClickCallback(UIaddr_RightDown, clickRightDown);
        // The centre element gets a no-op so clicking it starts no animation.
        resetClickCallback(UIaddr_Main, () => { });
    
    }

    // Use this for initialization
    void Start()
    {
        // Slot references must be set before refreshClickCallback, which reads them.
        UIaddr_LeftUp = UI_5ele_1;          
        UIaddr_LeftDown = UI_5ele_2;       
        UIaddr_Main = UI_5ele_3;
        UIaddr_RightUp = UI_5ele_4;
        UIaddr_RightDown = UI_5ele_5;
        UIaddr_LeftUp_pos = UI_5ele_1.GetComponent<Transform>().localPosition;
        UIaddr_LeftDown_pos = UI_5ele_2.GetComponent<Transform>().localPosition;
        UIaddr_Main_pos = UI_5ele_3.GetComponent<Transform>().localPosition;
        UIaddr_RightUp_pos = UI_5ele_4.GetComponent<Transform>().localPosition;
        UIaddr_RightDown_pos = UI_5ele_5.GetComponent<Transform>().localPosition;
        UIaddr_LeftUp_scale = UI_5ele_1.GetComponent<Transform>().localScale;
        UIaddr_LeftDown_scale = UI_5ele_2.GetComponent<Transform>().localScale;
        UIaddr_Main_scale = UI_5ele_3.GetComponent<Transform>().localScale;
        UIaddr_RightUp_scale = UI_5ele_4.GetComponent<Transform>().localScale;
        UIaddr_RightDown_scale = UI_5ele_5.GetComponent<Transform>().localScale;
        // Binds the initial callbacks only after all positions and scales are captured, so the
        // first click has valid baselines.
        refreshClickCallback();
    }
    // Update is called once per frame
    void Update()
    {
        if (UI_5ele_motion_is)
        {
            
            
            // For example, at 60 frames per second each frame adds about 0.067, so the clock
            // passes 1 after 15 frames.
            UI_5ele_motion_playedTime += Time.deltaTime * 4;
            // The curve is sampled at the raw clock value, so the last frame of a swap may read it
            // slightly past 1.
            float valueControl = UI_5ele_motion.Evaluate(UI_5ele_motion_playedTime);

            if (UI_5ele_motion_stateControl == 1)
            {
                // Applies the blend on the final frame too, before the finish step reads the
                // resulting scales as the new baselines.
                clickLeftUpDo(smallerValue, biggerValue, valueControl);
                if (UI_5ele_motion_playedTime >= 1f)
                {
                    clickLeftUpDoFinish();
                    // Reset after the finish step so the next swap starts from time 0.
                    UI_5ele_motion_playedTime = 0;
                    UI_5ele_motion_is = false;
                }
            }
            if (UI_5ele_motion_stateControl == 2)
            {
                clickLeftDownDo(smallerValue, biggerValue, valueControl);
                if (UI_5ele_motion_playedTime >= 1f)
                {
                    clickLeftDownDoFinish();
                    UI_5ele_motion_playedTime = 0;
                    UI_5ele_motion_is = false;
                }
            }
            if (UI_5ele_motion_stateControl == 3)
            {
                clickRightUpDo(smallerValue, biggerValue, valueControl);
                if (UI_5ele_motion_playedTime >= 1f)
                {
                    clickRightUpDoFinish();
                    UI_5ele_motion_playedTime = 0;
                    UI_5ele_motion_is = false;
                }
            }
            if (UI_5ele_motion_stateControl == 4)
            {
                clickRightDownDo(smallerValue, biggerValue, valueControl);
                if (UI_5ele_motion_playedTime >= 1f)
                {
                    clickRightDownDoFinish();
                    UI_5ele_motion_playedTime = 0;
                    UI_5ele_motion_is = false;
                }
            }


            
        }
        // Runs every frame whether or not a swap is active, so the lines also track elements that
        // are still moving.
        UI_5ele_line_control();
    }
    
    public void clickLeftUp()
    {
        // While a swap is still running the click is dropped, not queued.
        if (UI_5ele_motion_isfinish)
        {
            // Factor 1.8 applies only to the third element and 1.2 to the others, so scales return
            // to their starting values. Trace: element 3 leaves the centre at M/1.8 and element 1
            // arrives at L*1.2. Clicking left-down then moves element 1 out at L*1.2/1.2 = L.
            // Clicking left-up next returns element 3 at M/1.8*1.8 = M.
            if (UIaddr_Main == UI_5ele_3)
            {
                smallerValue = 1.8f;
                biggerValue = 1.2f;
            } else if(UIaddr_LeftUp == UI_5ele_3)
            {
                smallerValue = 1.2f;
                biggerValue = 1.8f;
            } else
            {
                smallerValue = 1.2f;
                biggerValue = 1.2f;
            }
            // Update reads these three fields from the next frame on; nothing moves during this
            // call.
            UI_5ele_motion_is = true;
            UI_5ele_motion_stateControl = 1;
            UI_5ele_motion_isfinish = false;
            
        }

    }
    void clickLeftUpDo(float smallerValue, float biggerValue, float valueControl)
    {


        // The centre element travels from the main slot position to the left-up slot position.
        UIaddr_Main.GetComponent<Transform>().localPosition = new Vector3(
            Mathf.Lerp(UIaddr_Main_pos.x, UIaddr_LeftUp_pos.x, valueControl),
            Mathf.Lerp(UIaddr_Main_pos.y, UIaddr_LeftUp_pos.y, valueControl),
            Mathf.Lerp(UIaddr_Main_pos.z, UIaddr_LeftUp_pos.z, valueControl)
            );
        // Scale goes from its baseline to baseline divided by smallerValue. With baseline 1.8 and
        // smallerValue 1.8 it ends at 1.
        UIaddr_Main.GetComponent<Transform>().localScale = new Vector3(
            Mathf.Lerp(UIaddr_Main_scale.x, UIaddr_Main_scale.x / smallerValue, valueControl),
            Mathf.Lerp(UIaddr_Main_scale.y, UIaddr_Main_scale.y / smallerValue, valueControl),
            Mathf.Lerp(UIaddr_Main_scale.z, UIaddr_Main_scale.z / smallerValue, valueControl)
            );


        // The outer element travels the opposite way, ending on the main slot position.
        UIaddr_LeftUp.GetComponent<Transform>().localPosition = new Vector3(
            Mathf.Lerp(UIaddr_LeftUp_pos.x, UIaddr_Main_pos.x, valueControl),
            Mathf.Lerp(UIaddr_LeftUp_pos.y, UIaddr_Main_pos.y, valueControl),
            Mathf.Lerp(UIaddr_LeftUp_pos.z, UIaddr_Main_pos.z, valueControl)
            );
        // Grows from its baseline to baseline times biggerValue; with biggerValue 1.2 a scale of 1
        // ends at 1.2.
        UIaddr_LeftUp.GetComponent<Transform>().localScale = new Vector3(
            Mathf.Lerp(UIaddr_LeftUp_scale.x, UIaddr_LeftUp_scale.x * biggerValue, valueControl),
            Mathf.Lerp(UIaddr_LeftUp_scale.y, UIaddr_LeftUp_scale.y * biggerValue, valueControl),
            Mathf.Lerp(UIaddr_LeftUp_scale.z, UIaddr_LeftUp_scale.z * biggerValue, valueControl)
            );

    }
    /// <summary>
    /// Called once after the last blend frame; positions need no update because the slot positions
    /// are fixed.
    /// </summary>
    void clickLeftUpDoFinish()
    {

        // Swaps the references, then reloads each slot's baseline from the element's actual scale,
        // so any overshoot from the last curve sample becomes the new baseline.
        GameObject UItomove = UIaddr_Main;
        UIaddr_Main = UIaddr_LeftUp;
        UIaddr_Main_scale = UIaddr_Main.GetComponent<Transform>().localScale;
        UIaddr_LeftUp = UItomove;
        UIaddr_LeftUp_scale = UItomove.GetComponent<Transform>().localScale;

        // Reopens clicks before the callbacks are rebound; both happen in this call, so no click
        // can arrive in between.
        UI_5ele_motion_isfinish = true;
        refreshClickCallback();
    }

    /// <summary>
    /// Same rule as clickLeftUp, checking the left-down slot for the third element; state 2 selects
    /// the left-down blend.
    /// </summary>
    public void clickLeftDown()
    {
        if (UI_5ele_motion_isfinish)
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
    /// Mirror of clickLeftUpDo with the left-down slot as the partner: the centre element moves out
    /// and shrinks while the left-down element moves in and grows.
    /// </summary>
    void clickLeftDownDo(float smallerValue, float biggerValue, float valueControl)
    {


        UIaddr_Main.GetComponent<Transform>().localPosition = new Vector3(
            Mathf.Lerp(UIaddr_Main_pos.x, UIaddr_LeftDown_pos.x, valueControl),
            Mathf.Lerp(UIaddr_Main_pos.y, UIaddr_LeftDown_pos.y, valueControl),
            Mathf.Lerp(UIaddr_Main_pos.z, UIaddr_LeftDown_pos.z, valueControl)
            );
        UIaddr_Main.GetComponent<Transform>().localScale = new Vector3(
            Mathf.Lerp(UIaddr_Main_scale.x, UIaddr_Main_scale.x / smallerValue, valueControl),
            Mathf.Lerp(UIaddr_Main_scale.y, UIaddr_Main_scale.y / smallerValue, valueControl),
            Mathf.Lerp(UIaddr_Main_scale.z, UIaddr_Main_scale.z / smallerValue, valueControl)
            );


        UIaddr_LeftDown.GetComponent<Transform>().localPosition = new Vector3(
            Mathf.Lerp(UIaddr_LeftDown_pos.x, UIaddr_Main_pos.x, valueControl),
            Mathf.Lerp(UIaddr_LeftDown_pos.y, UIaddr_Main_pos.y, valueControl),
            Mathf.Lerp(UIaddr_LeftDown_pos.z, UIaddr_Main_pos.z, valueControl)
            );
        UIaddr_LeftDown.GetComponent<Transform>().localScale = new Vector3(
            Mathf.Lerp(UIaddr_LeftDown_scale.x, UIaddr_LeftDown_scale.x * biggerValue, valueControl),
            Mathf.Lerp(UIaddr_LeftDown_scale.y, UIaddr_LeftDown_scale.y * biggerValue, valueControl),
            Mathf.Lerp(UIaddr_LeftDown_scale.z, UIaddr_LeftDown_scale.z * biggerValue, valueControl)
            );

    }
    /// <summary>
    /// Swaps the main and left-down references and baselines, then reopens clicks and rebinds
    /// callbacks, as the left-up finish does.
    /// </summary>
    void clickLeftDownDoFinish()
    {

        GameObject o_ptr = UIaddr_Main;
        UIaddr_Main = UIaddr_LeftDown;
        UIaddr_Main_scale = UIaddr_Main.GetComponent<Transform>().localScale;
        UIaddr_LeftDown = o_ptr;
        UIaddr_LeftDown_scale = o_ptr.GetComponent<Transform>().localScale;

        UI_5ele_motion_isfinish = true;
        refreshClickCallback();
        
    }

    /// <summary>
    /// Same rule as clickLeftUp, checking the right-up slot; state 3 selects the right-up blend.
    /// </summary>
    public void clickRightUp()
    {
        if (UI_5ele_motion_isfinish)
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
    /// Mirror of clickLeftUpDo with the right-up slot as the partner position and scale target.
    /// </summary>
    void clickRightUpDo(float smallerValue, float biggerValue, float valueControl)
    {


        UIaddr_Main.GetComponent<Transform>().localPosition = new Vector3(
            Mathf.Lerp(UIaddr_Main_pos.x, UIaddr_RightUp_pos.x, valueControl),
            Mathf.Lerp(UIaddr_Main_pos.y, UIaddr_RightUp_pos.y, valueControl),
            Mathf.Lerp(UIaddr_Main_pos.z, UIaddr_RightUp_pos.z, valueControl)
            );
        UIaddr_Main.GetComponent<Transform>().localScale = new Vector3(
            Mathf.Lerp(UIaddr_Main_scale.x, UIaddr_Main_scale.x / smallerValue, valueControl),
            Mathf.Lerp(UIaddr_Main_scale.y, UIaddr_Main_scale.y / smallerValue, valueControl),
            Mathf.Lerp(UIaddr_Main_scale.z, UIaddr_Main_scale.z / smallerValue, valueControl)
            );


        UIaddr_RightUp.GetComponent<Transform>().localPosition = new Vector3(
            Mathf.Lerp(UIaddr_RightUp_pos.x, UIaddr_Main_pos.x, valueControl),
            Mathf.Lerp(UIaddr_RightUp_pos.y, UIaddr_Main_pos.y, valueControl),
            Mathf.Lerp(UIaddr_RightUp_pos.z, UIaddr_Main_pos.z, valueControl)
            );
        UIaddr_RightUp.GetComponent<Transform>().localScale = new Vector3(
            Mathf.Lerp(UIaddr_RightUp_scale.x, UIaddr_RightUp_scale.x * biggerValue, valueControl),
            Mathf.Lerp(UIaddr_RightUp_scale.y, UIaddr_RightUp_scale.y * biggerValue, valueControl),
            Mathf.Lerp(UIaddr_RightUp_scale.z, UIaddr_RightUp_scale.z * biggerValue, valueControl)
            );

    }
    /// <summary>
    /// Swaps the main and right-up references, reloads both baselines from the current scales, then
    /// reopens input.
    /// </summary>
    void clickRightUpDoFinish()
    {

        GameObject UItomove = UIaddr_Main;
        UIaddr_Main = UIaddr_RightUp;
        UIaddr_Main_scale = UIaddr_Main.GetComponent<Transform>().localScale;
        UIaddr_RightUp = UItomove;
        UIaddr_RightUp_scale = UItomove.GetComponent<Transform>().localScale;

        UI_5ele_motion_isfinish = true;
        refreshClickCallback();
    }

    /// <summary>
    /// Same rule as clickLeftUp, checking the right-down slot; state 4 selects the right-down
    /// blend.
    /// </summary>
    public void clickRightDown()
    {
        if (UI_5ele_motion_isfinish)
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
    /// Mirror of clickLeftUpDo with the right-down slot as the partner position and scale target.
    /// </summary>
    void clickRightDownDo(float smallerValue, float biggerValue, float valueControl)
    {


        UIaddr_Main.GetComponent<Transform>().localPosition = new Vector3(
            Mathf.Lerp(UIaddr_Main_pos.x, UIaddr_RightDown_pos.x, valueControl),
            Mathf.Lerp(UIaddr_Main_pos.y, UIaddr_RightDown_pos.y, valueControl),
            Mathf.Lerp(UIaddr_Main_pos.z, UIaddr_RightDown_pos.z, valueControl)
            );
        UIaddr_Main.GetComponent<Transform>().localScale = new Vector3(
            Mathf.Lerp(UIaddr_Main_scale.x, UIaddr_Main_scale.x / smallerValue, valueControl),
            Mathf.Lerp(UIaddr_Main_scale.y, UIaddr_Main_scale.y / smallerValue, valueControl),
            Mathf.Lerp(UIaddr_Main_scale.z, UIaddr_Main_scale.z / smallerValue, valueControl)
            );


        UIaddr_RightDown.GetComponent<Transform>().localPosition = new Vector3(
            Mathf.Lerp(UIaddr_RightDown_pos.x, UIaddr_Main_pos.x, valueControl),
            Mathf.Lerp(UIaddr_RightDown_pos.y, UIaddr_Main_pos.y, valueControl),
            Mathf.Lerp(UIaddr_RightDown_pos.z, UIaddr_Main_pos.z, valueControl)
            );
        UIaddr_RightDown.GetComponent<Transform>().localScale = new Vector3(
            Mathf.Lerp(UIaddr_RightDown_scale.x, UIaddr_RightDown_scale.x * biggerValue, valueControl),
            Mathf.Lerp(UIaddr_RightDown_scale.y, UIaddr_RightDown_scale.y * biggerValue, valueControl),
            Mathf.Lerp(UIaddr_RightDown_scale.z, UIaddr_RightDown_scale.z * biggerValue, valueControl)
            );

    }
    /// <summary>
    /// Swaps the main and right-down references, reloads both baselines from the current scales,
    /// then reopens input.
    /// </summary>
    void clickRightDownDoFinish()
    {

        GameObject UItomove = UIaddr_Main;
        UIaddr_Main = UIaddr_RightDown;
        UIaddr_Main_scale = UIaddr_Main.GetComponent<Transform>().localScale;
        UIaddr_RightDown = UItomove;
        UIaddr_RightDown_scale = UItomove.GetComponent<Transform>().localScale;

        UI_5ele_motion_isfinish = true;
        refreshClickCallback();
    }

    /// <summary>
    /// Repeats one pattern for the five elements: place the model at locationPos, aim its forward
    /// axis at the element, and set its length from the distance. All values are recomputed every
    /// frame.
    /// </summary>
    void UI_5ele_line_control()
    {   
        
        // Dividing by this x scale cancels the parent's scale. Example: distance 2, R 0.5, parent
        // x 2 gives x and y scale 0.5 and z scale 100.
        UI_5ele_wordUp_line_scale = this.GetComponent<Transform>().localScale.x;
        UI_5ele_1_wordUp_line_model.GetComponent<Transform>().position = locationPos;
        // Forward points from locationPos to the element, so the model's z axis runs along the
        // line.
        UI_5ele_1_wordUp_line_model.GetComponent<Transform>().rotation = Quaternion.LookRotation(UI_5ele_1.GetComponent<Transform>().position - locationPos);
        UI_5ele_1_wordUp_line_model_scaleY = Vector3.Distance(
            locationPos,
            UI_5ele_1.GetComponent<Transform>().position
            );
        // Thickness in x and y grows with distance times R, and length in z is the distance times
        // 100, both divided by the parent scale.
        UI_5ele_1_wordUp_line_model.GetComponent<Transform>().localScale = new Vector3(
            UI_5ele_1_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_1_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_1_wordUp_line_model_scaleY * 100 / UI_5ele_wordUp_line_scale);
        // Second element, the same pattern as the first.
        UI_5ele_2_wordUp_line_model.GetComponent<Transform>().position = locationPos;
        UI_5ele_2_wordUp_line_model.GetComponent<Transform>().rotation = Quaternion.LookRotation(UI_5ele_2.GetComponent<Transform>().position - locationPos);
        UI_5ele_2_wordUp_line_model_scaleY = Vector3.Distance(
            locationPos,
            UI_5ele_2.GetComponent<Transform>().position
            );
        UI_5ele_2_wordUp_line_model.GetComponent<Transform>().localScale = new Vector3(
            UI_5ele_2_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_2_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_2_wordUp_line_model_scaleY * 100 / UI_5ele_wordUp_line_scale);
        // Third element, the same pattern.
        UI_5ele_3_wordUp_line_model.GetComponent<Transform>().position = locationPos;
        UI_5ele_3_wordUp_line_model.GetComponent<Transform>().rotation = Quaternion.LookRotation(UI_5ele_3.GetComponent<Transform>().position - locationPos);
        UI_5ele_3_wordUp_line_model_scaleY = Vector3.Distance(
            locationPos,
            UI_5ele_3.GetComponent<Transform>().position
            );
        UI_5ele_3_wordUp_line_model.GetComponent<Transform>().localScale = new Vector3(
            UI_5ele_3_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_3_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_3_wordUp_line_model_scaleY * 100 / UI_5ele_wordUp_line_scale);
        // Fourth element, the same pattern.
        UI_5ele_4_wordUp_line_model.GetComponent<Transform>().position = locationPos;
        UI_5ele_4_wordUp_line_model.GetComponent<Transform>().rotation = Quaternion.LookRotation(UI_5ele_4.GetComponent<Transform>().position - locationPos);
        UI_5ele_4_wordUp_line_model_scaleY = Vector3.Distance(
            locationPos,
            UI_5ele_4.GetComponent<Transform>().position
            );
        UI_5ele_4_wordUp_line_model.GetComponent<Transform>().localScale = new Vector3(
            UI_5ele_4_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_4_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_4_wordUp_line_model_scaleY * 100 / UI_5ele_wordUp_line_scale);
        // Fifth element, the same pattern.
        UI_5ele_5_wordUp_line_model.GetComponent<Transform>().position = locationPos;
        UI_5ele_5_wordUp_line_model.GetComponent<Transform>().rotation = Quaternion.LookRotation(UI_5ele_5.GetComponent<Transform>().position - locationPos);
        UI_5ele_5_wordUp_line_model_scaleY = Vector3.Distance(
            locationPos,
            UI_5ele_5.GetComponent<Transform>().position
            );
        UI_5ele_5_wordUp_line_model.GetComponent<Transform>().localScale = new Vector3(
            UI_5ele_5_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_5_wordUp_line_model_scaleY * UI_5ele_wordUp_line_R / UI_5ele_wordUp_line_scale,
            UI_5ele_5_wordUp_line_model_scaleY * 100 / UI_5ele_wordUp_line_scale);
    }

    

}
