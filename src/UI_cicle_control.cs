/*
 * Builds and animates a ring of media elements around a pivot. UI_circle_create instantiates one
 * prefab per type code, places each at a slot angle with slot 0 at angle 0, gives each a display
 * plate and a leader line, and arms the opening animation. Update then drives normalized timers:
 * the opening (about 0.91 s) or closing (0.5 s) scale phase, the idle bobbing and line tracking
 * once open, and a 0.5 s rotation armed by UI_circle_rotate. Rotation reads and updates the shared
 * slot bookkeeping (currentPos, Rot, Displaying). OnDisable destroys the instances and resets the
 * phase flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_cicle_control : MonoBehaviour {


    #region  创建过程
        /// <summary>
        /// UI_circle_create sets this; Update clears it when the opening reaches 1.
        /// </summary>
        public bool UI_circle_motion_create_isOn;//创建动画被触发 用于触发
        /// <summary>
        /// While both this and the create flag are true, neither phase advances.
        /// </summary>
        public bool UI_circle_motion_close_isOn;//关闭动画被触发 用于触发
        /// <summary>
        /// True from the end of opening to the end of closing; it gates line tracking and bobbing.
        /// </summary>
        private bool UI_circle_motion_isCreate;//统一的创建过程 用于触发
        /// <summary>
        /// Normalized 0..1 progress shared by the opening and closing phases, reset to 0 when
        /// either completes.
        /// </summary>
        private float UI_circle_motion_playedTime = 0f;
        public GameObject UI_circle_motion;
        public AnimationCurve UI_circle_CreateMotion_AnimationCurve;
    #endregion

    #region  创建时 元素动画
        public AnimationCurve UI_circle_ele_CreateMotion_AnimationCurve;//内容元素保留时的动画表现
    #endregion

    #region 无过渡时 显示盘动画

        public AnimationCurve UI_circle_ele_Disp_bg_CreateMotion_AnimationCurve;//底盘 靠前靠后 根据展示盘位置与转动角度而定
        public AnimationCurve UI_circle_ele_Disp_bg_DispMotion_AnimationCurve;//底盘
        public AnimationCurve UI_circle_ele_Disp_bg_UnDispMotion_AnimationCurve;//底盘

        public GameObject UI_circle_ele_Disp_bg;
        public AnimationCurve UI_circle_ele_Disp_bg_boundbox_DispMotion_AnimationCurve;
        public AnimationCurve UI_circle_ele_Disp_bg_boundbox_UnDispMotion_AnimationCurve;

        public GameObject UI_circle_ele_Disp_bg_boundbox;//展示区

    #endregion

    #region  转动过渡
        public AnimationCurve UI_circle_ele_motion_AnimationCurve;//动图结束 转动过程的动画
        private bool UI_circle_TransferMotion_isOn = false;//转移到目标位置 的过程 用于触发
        private float UI_circle_TransferMotion_playedTime = 0f;
        /// <summary>
        /// Progress at the previous frame, so each frame rotates only by the curve's change since
        /// then.
        /// </summary>
        private float UI_circle_TransferMotion_playedTime_pre = 0f;
        /// <summary>
        /// False while a rotation runs; UI_circle_rotate ignores requests until it is true again.
        /// </summary>
        public bool UI_circle_TransferMotion_finish = true;//转移过渡完成了吗 用于触发
    #endregion

    #region 转动逻辑
        /// <summary>
        /// Total degrees each element must turn in the current rotation, indexed by element.
        /// </summary>
        private float[] motionNeedRot;
    #endregion

    #region  位置信息 
        /// <summary>
        /// With more than two elements, slots 1..n-1 are spread evenly over [PosRange, 360 -
        /// PosRange] degrees.
        /// </summary>
        public float UI_circle_ele_PosRange = 140;//取走火车头的环的范围
        /// <summary>
        /// Indexed by slot, not by element.
        /// </summary>
        private float[] UI_circle_ele_Rot;//元素的方位信息
        private float UI_circle_ele_digree;//根据元素的数量 把360度*数量切割
        private int UI_circle_ele_count = 1;
        private GameObject[] UI_circle_ele_GameObjectsManager;//元素实体管理
        private Transform[] UI_circle_ele_transform_layout;//元素的 图片 和 视频 元素
        /// <summary>
        /// Element index now at slot 0.
        /// </summary>
        private int UI_circle_ele_Displaying = 0;//当前展示的是哪一个元素
        /// <summary>
        /// Outgoing element during a rotation; -1 until the first rotation.
        /// </summary>
        private int UI_circle_ele_Displayed = -1;//当前是哪一个元素 在进行过度展示盘动画 回收动画
        /// <summary>
        /// Element e sits in slot (e - Displaying) mod count.
        /// </summary>
        private int[] UI_circle_ele_currentPos;//元素的当前位置排序
        private int[] UI_circle_ele_lastPos;//元素的上次位置排序
        private int currentTouchEle = 0;//当前点击的元素

        public GameObject UI_circle_rotateManager;//转动模拟 参考点 与空间无关的 不需要因UI元素需要缩放而改变的中心点
    #endregion


    #region  资源
        public GameObject UI_circle_ele_photo;//图片资源 预制件
        public GameObject UI_circle_ele_word;//文字资源 预制件
        public GameObject UI_circle_ele_video;//影视资源 预制件
        public GameObject UI_circle_ele_audio;//音频资源 预制件
    #endregion

    #region  显示盘

        public GameObject UI_circle_ele_disp;//每个元素相对应的-显示盘预制件
        private GameObject[] UI_circle_ele_disp_GameObjectsManager;//元素对应展示盘实体管理
        private Transform[] UI_circle_ele_disp_bg;//元素对应展示盘-底盘
        private Transform[] UI_circle_ele_disp_bg_boundbox;//元素对应展示盘边界 （字很大的情况下）
        
        /// <summary>
        /// World point every leader line starts from and is measured against.
        /// </summary>
        public Vector3 locationPos;//追踪的展示物体中心
    #endregion

    #region  引线

        public GameObject UI_circle_ele_line;//引线预制件
        private GameObject[] UI_circle_ele_line_GameObjectsManager;//每个元素对应的引线 实体管理
        public float UI_circle_ele_line_R = 1f;//引线最外端圆球的大小
    #endregion

    #region 元素缓动 回弹过程

        public AnimationCurve UI_circle_ele_posAnimX;//元素缓动-X 轴动画
        public AnimationCurve UI_circle_ele_posAnimY;//元素缓动-Y 轴动画
        public AnimationCurve UI_circle_ele_posAnimZ;//元素缓动-Z 轴动画
        /// <summary>
        /// Filled from the three public curves in UI_circle_create; the pick arrays index into it.
        /// </summary>
        private AnimationCurve[] UI_circle_ele_posAnim;//上述三个动画集合
        /// <summary>
        /// Per-element 0..1 phase of the bobbing loop.
        /// </summary>
        private float[] UI_circle_ele_posAnim_playTime;//元素已播放的动画时间
        private int[] UI_circle_ele_posAnimX_pick;//挑选X轴动画 防止转动的时候动画成员的缓动动画冲突
        private int[] UI_circle_ele_posAnimY_pick;//挑选Y轴动画
        private int[] UI_circle_ele_posAnimZ_pick;//挑选Z轴动画
        /// <summary>
        /// Divisors for the bobbing speed: larger values give longer cycles.
        /// </summary>
        private float[] UI_circle_ele_bound_animation_playSpeed;//挑选过的动画播放速度
        private Transform[] UI_circle_ele_contentManager;
        private int[] UI_circle_ele_contentManager_boundAni_playSpeed_pick;
        private int[] UI_circle_ele_contentManager_rotDir;
    #endregion

    // Use this for initialization
      void Start () {
        
    }
    
    
#region  运行逻辑  


    // Update is called once per frame
    void Update () {
        // Opening and closing exclude each other; if both flags are set, neither branch runs.
        if (UI_circle_motion_create_isOn && !UI_circle_motion_close_isOn)//创建过程
        {
      
            UI_circle_motion_playedTime = UI_circle_motion_playedTime + Time.deltaTime * 1.1f;//0.909 second
            UI_circle_create_motion_do();
            if (UI_circle_motion_playedTime >= 1f)
            {
                UI_circle_motion_playedTime = 0f;
                UI_circle_motion_create_isOn = false;
                // Hands over to the open state; the idle block below already runs in this same
                // frame.
                UI_circle_motion_isCreate = true;
         
            }
        }
        if (!UI_circle_motion_create_isOn && UI_circle_motion_close_isOn)//关闭过程 
        {
            // Closing runs at twice the normalized rate, finishing in 0.5 s.
            UI_circle_motion_playedTime = UI_circle_motion_playedTime + Time.deltaTime * 2f;
            UI_circle_close_motion_do();
            if (UI_circle_motion_playedTime >= 1f)
            {
                UI_circle_motion_playedTime = 0f;
                UI_circle_motion_close_isOn = false;
                // Lines are hidden at the end because line tracking stops once isCreate is
                // cleared.
                UI_circle_line_close_do();
                UI_circle_motion_isCreate = false;
            }
        }
        if (UI_circle_motion_isCreate)
        {
            UI_circle_line_motion_do();
            UI_circle_ele_bound_animation();
        }
        // Runs independently of the open state; UI_circle_rotate arms it.
        if (UI_circle_TransferMotion_isOn)
        {
            // Progress is advanced before the step so the step uses this frame's value; 0.5 s per
            // rotation.
            UI_circle_TransferMotion_playedTime = UI_circle_TransferMotion_playedTime + Time.deltaTime * 2f;
            UI_circle_TransferMotion_do();
            if (UI_circle_TransferMotion_playedTime >= 1f)
            {
                UI_circle_TransferMotion_playedTime = 0f;
                // Both timers reset together so the next rotation's first increment is measured
                // from 0.
                UI_circle_TransferMotion_playedTime_pre = 0f;
                UI_circle_TransferMotion_isOn = false;
                UI_circle_TransferMotion_finish = true;
            }
        }
	}
    /// <summary>
    /// Sample ring of four elements with type codes for video, photo, word and video.
    /// </summary>
    void UI_start()
    {
        int[] a = new int[4] {2,0,1,2 };
        UI_circle_create(a);
    }
#endregion
#region 创建部分

  
    /// <summary>
    /// Each entry is a type code: 0 photo, 1 word, 2 video, 3 audio. Its position becomes the
    /// element index and its starting slot. Returns the array of created elements that the class
    /// also keeps.
    /// </summary>
    public GameObject[] UI_circle_create(int[] UI_circle_ele_createrInt)
    {
        // The speed table and curve set must exist before the loop reads their lengths.
        UI_circle_ele_bound_animation_playSpeed = new float[3] { 15f, 20f, 25f };
        UI_circle_ele_posAnim = new AnimationCurve[3] { UI_circle_ele_posAnimX, UI_circle_ele_posAnimY,UI_circle_ele_posAnimZ};

        // Every per-element array is sized from the argument's length and reallocated on each
        // call.
        UI_circle_ele_count = UI_circle_ele_createrInt.Length;
        UI_circle_ele_GameObjectsManager = new GameObject[UI_circle_ele_count];
        UI_circle_ele_transform_layout = new Transform[UI_circle_ele_count];
        UI_circle_ele_Rot = new float[UI_circle_ele_count];
        UI_circle_ele_disp_GameObjectsManager = new GameObject[UI_circle_ele_count];
        UI_circle_ele_disp_bg = new Transform[UI_circle_ele_count];
        UI_circle_ele_disp_bg_boundbox = new Transform[UI_circle_ele_count];
        UI_circle_ele_line_GameObjectsManager = new GameObject[UI_circle_ele_count];




        UI_circle_ele_currentPos = new int[UI_circle_ele_count];
        UI_circle_ele_lastPos = new int[UI_circle_ele_count];
        UI_circle_ele_Displaying = 0;
        UI_circle_ele_Displayed = -1;
        motionNeedRot = new float[UI_circle_ele_count];

        UI_circle_ele_contentManager = new Transform[UI_circle_ele_count];
        UI_circle_ele_contentManager_boundAni_playSpeed_pick = new int[UI_circle_ele_count];
        UI_circle_ele_contentManager_rotDir = new int[UI_circle_ele_count];
        int direction = 1;

        UI_circle_ele_posAnim_playTime = new float[UI_circle_ele_count];
        UI_circle_ele_posAnimX_pick = new int[UI_circle_ele_count];
        UI_circle_ele_posAnimY_pick = new int[UI_circle_ele_count];
        UI_circle_ele_posAnimZ_pick = new int[UI_circle_ele_count];
        for (int i = 0; i < UI_circle_ele_count; i++)
        {
            if (UI_circle_ele_count>1)
            {
                if (UI_circle_ele_count>2)
                {
                    // Example with PosRange 140 and four elements: step (360-280)/2 = 40, so the
                    // slots get 0, 140, 180 and 220 degrees. Slot 0's computed value is
                    // overwritten with 0.
                    UI_circle_ele_digree = (360 - UI_circle_ele_PosRange * 2) / (UI_circle_ele_count - 2);
                    UI_circle_ele_Rot[i] = UI_circle_ele_digree * (i - 1) + UI_circle_ele_PosRange;
                    UI_circle_ele_Rot[0] = 0f;
                }
                else
                {
                    // Two elements sit opposite each other.
                    UI_circle_ele_Rot[0] = 0f;
                    UI_circle_ele_Rot[1] = 180f;
                }

            }
            else
            {
                UI_circle_ele_Rot[0] = 0f;
            }
            //切分圆圈
            Vector3 tmpPos = UI_circle_rotateManager.transform.position;
            // Each element is turned about the pivot's z axis by its slot angle.
            Quaternion tmpRot = UI_circle_rotateManager.transform.rotation * Quaternion.Euler(0, 0, UI_circle_ele_Rot[i]);
            switch (UI_circle_ele_createrInt[i])//创建实例化 元素
            {
                case 0:
                    UI_circle_ele_GameObjectsManager[i] = Instantiate(UI_circle_ele_photo, tmpPos, tmpRot, UI_circle_rotateManager.transform);
                    break;
                case 1:
                    UI_circle_ele_GameObjectsManager[i] = Instantiate(UI_circle_ele_word, tmpPos, tmpRot, UI_circle_rotateManager.transform);
                    break;
                case 2:
                    UI_circle_ele_GameObjectsManager[i] = Instantiate(UI_circle_ele_video, tmpPos, tmpRot, UI_circle_rotateManager.transform);
                    break;
                case 3:
                    UI_circle_ele_GameObjectsManager[i] = Instantiate(UI_circle_ele_audio, tmpPos, tmpRot, UI_circle_rotateManager.transform);
                    break;
                    
            }
            // The prefab layout is fixed: child 0 is the layout, and that child's child 0, then
            // its child 0, is the content that bobs and that the lines aim at.
            UI_circle_ele_transform_layout[i] = UI_circle_ele_GameObjectsManager[i].transform.GetChild(0).transform;
            UI_circle_ele_contentManager[i] = UI_circle_ele_transform_layout[i].transform.GetChild(0).transform.GetChild(0).transform;
            //添加字显示盘 + 蓝色底盘 根据 不同的数据资源
            UI_circle_ele_disp_GameObjectsManager[i] = Instantiate(UI_circle_ele_disp, tmpPos, tmpRot, UI_circle_ele_transform_layout[i].transform.GetChild(0).transform);
            // The display prefab needs the plate as child 0 and the bound box as child 1. Both
            // start at zero scale, and later code grows only the displayed element's.
            UI_circle_ele_disp_bg[i] = UI_circle_ele_disp_GameObjectsManager[i].transform.GetChild(0).transform;
            UI_circle_ele_disp_bg_boundbox[i] = UI_circle_ele_disp_GameObjectsManager[i].transform.GetChild(1).transform;
            UI_circle_ele_disp_bg[i].localScale = Vector3.zero;
            UI_circle_ele_disp_bg_boundbox[i].localScale = Vector3.zero;


            // Lines hang under this object, not under the elements, which is why line scale is
            // divided by this object's scale.
            UI_circle_ele_line_GameObjectsManager[i] = Instantiate(UI_circle_ele_line, transform);

            UI_circle_ele_currentPos[i] = i;
            UI_circle_ele_lastPos[i] = i;
            motionNeedRot[i] = 0;

            // Element i gets speed index i % 3, and the direction alternates +1, -1 down the list.
            UI_circle_ele_contentManager_boundAni_playSpeed_pick[i] = i % UI_circle_ele_bound_animation_playSpeed.Length;
            UI_circle_ele_contentManager_rotDir[i] = direction;
            direction *= -1;

            // The curve picks rotate per element: element 0 uses the X,Y,Z curves, element 1 uses
            // Y,Z,X, and element 2 uses Z,X,Y, so neighbours don't bob in step.
            UI_circle_ele_posAnimX_pick[i] = i % UI_circle_ele_posAnim.Length;
            UI_circle_ele_posAnimY_pick[i] = (i+1) % UI_circle_ele_posAnim.Length;
            UI_circle_ele_posAnimZ_pick[i] = (i+2) % UI_circle_ele_posAnim.Length;
            // Element 0 starts displayed at height 200 and the others sit at 400, the same two
            // heights a rotation swaps between.
            if (i==0)
            {
                UI_circle_ele_transform_layout[i].localPosition = new Vector3(0f,200f,0f);
            }
            else
            {
                UI_circle_ele_transform_layout[i].localPosition = new Vector3(0f, 400f, 0f);
            }

        }
     //Default Set
     UI_circle_ele_GameObjectsManager[0].transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.localScale = Vector3.zero ;
     // Element 0 starts with its content and its line's child 0 at zero scale; later rotations
     // scale them through the transfer curves.
     UI_circle_ele_line_GameObjectsManager[0].transform.GetChild(0).transform.localScale = Vector3.zero;

        // Places the lines once so they are correct before Update takes over.
        UI_circle_line_motion_do();
        UI_circle_motion_create_isOn = true;
        return UI_circle_ele_GameObjectsManager;
    } 
    /// <summary>
    /// Called each frame of the opening, with progress in 0..1.
    /// </summary>
    void UI_circle_create_motion_do()
    {
        UI_circle_motion.transform.localScale = new Vector3(Mathf.Lerp(0f, 1f, UI_circle_CreateMotion_AnimationCurve.Evaluate(UI_circle_motion_playedTime)), Mathf.Lerp(0f, 1f, UI_circle_CreateMotion_AnimationCurve.Evaluate(UI_circle_motion_playedTime)), 1);
        //##创造动画
        //创建过程 - 缩放 每个成员元素 
        //注意 除了第一个 不能缩放 第一个是要大的 会Lerp到它自己的大小

        for (int i=1;i< UI_circle_ele_count; i++)
        {
            // Staggered start: element i samples the curve 0.05·i earlier, so element 3 lags by
            // 0.15.
            float E = Mathf.Lerp(0f, 1f, UI_circle_ele_CreateMotion_AnimationCurve.Evaluate(UI_circle_motion_playedTime-i*0.05f));
            UI_circle_ele_transform_layout[i].localScale = new Vector3(E, E, E);
        }
        // Only element 0's plate and bound box grow during the opening; the others stay at zero.
        UI_circle_ele_disp_bg[0].localScale = new Vector3(Mathf.Lerp(0f, 72875f, UI_circle_ele_Disp_bg_CreateMotion_AnimationCurve.Evaluate(UI_circle_motion_playedTime)), Mathf.Lerp(0f, 72875f, UI_circle_ele_Disp_bg_CreateMotion_AnimationCurve.Evaluate(UI_circle_motion_playedTime)), 1);
        UI_circle_ele_disp_bg_boundbox[0].localScale = new Vector3(Mathf.Lerp(0f, 74332, UI_circle_ele_Disp_bg_CreateMotion_AnimationCurve.Evaluate(UI_circle_motion_playedTime)), Mathf.Lerp(0f, 47400, UI_circle_ele_Disp_bg_CreateMotion_AnimationCurve.Evaluate(UI_circle_motion_playedTime)), 1);
        UI_circle_line_motion_do();
    }
    /// <summary>
    /// Public entry to closing. Its first call sets the close flag, and Update then calls it every
    /// frame until progress reaches 1.
    /// </summary>
    public void UI_circle_close_motion_do()
    {
    UI_circle_motion_close_isOn = true;
        // Plays the rotation curve inverted, so the scale falls from 1 toward 0 when the curve
        // rises from 0 to 1.
        UI_circle_motion.transform.localScale = new Vector3(Mathf.Lerp(0f, 1f, 1f-UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_motion_playedTime)), Mathf.Lerp(0f, 1f, 1f - UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_motion_playedTime)), 1);
        for (int i = 0; i < UI_circle_ele_count; i++)
        {
            // Element i samples 0.04·i behind the others.
            float E = Mathf.Lerp(0f, 1f, 1f - UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_motion_playedTime-i*0.04f));
            UI_circle_ele_transform_layout[i].localScale = new Vector3(E, E, E);
        }
        // Scales the separately assigned plate and bound box fields, not the per-element arrays,
        // with a 0.03 lag.
        UI_circle_ele_Disp_bg.transform.localScale = new Vector3(Mathf.Lerp(0f, 72875f, 1f - UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_motion_playedTime-0.03f)), Mathf.Lerp(0f, 72875f, 1f - UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_motion_playedTime-0.03f)), 1);
        UI_circle_ele_Disp_bg_boundbox.transform.localScale = new Vector3(Mathf.Lerp(0f, 74332, 1f - UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_motion_playedTime-0.03f)), Mathf.Lerp(0f, 47400, 1f - UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_motion_playedTime-0.03f)), 1);
    }
    #endregion
    #region 工具方法
    /// <summary>
    /// touchEle counts slots from the displayed element and is not an element index. It must be
    /// 1..count-1 and is ignored while a rotation runs. Offsets up to half the count turn the ring
    /// downward in touchEle steps. Larger offsets turn it upward in count - touchEle steps, so the
    /// shorter way round is taken.
    /// </summary>
    public void UI_circle_rotate(int touchEle)
    {
        if (UI_circle_TransferMotion_finish && touchEle < UI_circle_ele_count && touchEle > 0)
        {
            currentTouchEle = touchEle;
            UI_circle_ele_Displayed = UI_circle_ele_Displaying;
            if (currentTouchEle <= UI_circle_ele_count * 0.5f)
            {
                float[] tmp_rot = new float[UI_circle_ele_count];
                for (int j = 0; j < touchEle; j++)
                {
                    for (int i = 0; i < UI_circle_ele_count; i++)
                    {
                        UI_circle_ele_lastPos[i] = UI_circle_ele_currentPos[i];
                        // Each step moves every element one slot down, wrapping slot 0 to count-1.
                        UI_circle_ele_currentPos[i] = (UI_circle_ele_currentPos[i] + UI_circle_ele_count - 1) % UI_circle_ele_count;
                        // Leaving slot 0 wraps past 360. With slots 0, 140, 180 and 220, the
                        // element going from 0 to 220 turns 220 - 360 = -140, the same as the one
                        // going from 140 to 0.
                        if (UI_circle_ele_lastPos[i] != 0)
                        {
                            tmp_rot[i] += (UI_circle_ele_Rot[UI_circle_ele_currentPos[i]] - UI_circle_ele_Rot[UI_circle_ele_lastPos[i]]);
                        }
                        else
                            tmp_rot[i] += (UI_circle_ele_Rot[UI_circle_ele_currentPos[i]] - 360f);

                    }
                }
                for (int i = 0; i < UI_circle_ele_count; i++)
                {
                    motionNeedRot[i] = tmp_rot[i];
                }
                // The element that reached slot 0 is the one touchEle slots after the previously
                // displayed one.
                UI_circle_ele_Displaying = (UI_circle_ele_Displaying + touchEle) % UI_circle_ele_count;
                UI_circle_TransferMotion_isOn = true;
                UI_circle_TransferMotion_finish = false;

            }
            else
            {
                float[] tmp_rot = new float[UI_circle_ele_count];
                for (int j = 0; j < (UI_circle_ele_count - touchEle); j++)
                {
                    for (int i = 0; i < UI_circle_ele_count; i++)
                    {
                        UI_circle_ele_lastPos[i] = UI_circle_ele_currentPos[i];
                        // Steps go up one slot; arriving at slot 0 turns 360 minus the previous
                        // angle, for example 360 - 220 = 140.
                        UI_circle_ele_currentPos[i] = (UI_circle_ele_currentPos[i] + 1) % UI_circle_ele_count;
                        if (UI_circle_ele_currentPos[i] != 0)
                        {
                            tmp_rot[i] += (UI_circle_ele_Rot[UI_circle_ele_currentPos[i]] - UI_circle_ele_Rot[UI_circle_ele_lastPos[i]]);
                        }
                        else
                            tmp_rot[i] += (360 - UI_circle_ele_Rot[UI_circle_ele_lastPos[i]]);
                    }
                }

                for (int i = 0; i < UI_circle_ele_count; i++)
                {
                    motionNeedRot[i] = tmp_rot[i];
                }
                
                // Reduces to (Displaying + touchEle) mod count, the same result as the other
                // branch.
                UI_circle_ele_Displaying = (UI_circle_ele_Displaying + UI_circle_ele_count - ((int)(UI_circle_ele_count - touchEle))) % UI_circle_ele_count;
                UI_circle_TransferMotion_isOn = true;
                UI_circle_TransferMotion_finish = false;
            }
            



        }
    }
    /// <summary>
    /// Applies one frame of the rotation and cross-scales the outgoing (Displayed) and incoming
    /// (Displaying) elements.
    /// </summary>
    void UI_circle_TransferMotion_do() //转动时候的 动画 过程
    {
        for (int i = 0; i < UI_circle_ele_count; i++)
        {
            
            // Turns by the curve's change since the previous frame, so the increments add up to
            // motionNeedRot times the curve's total rise over the run.
            UI_circle_ele_GameObjectsManager[i].transform.Rotate(0f, 0, motionNeedRot[i]*(UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime)- UI_circle_ele_motion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime_pre)), Space.Self);
        }

        float value_Disp_bg_Disp = Mathf.Lerp(0f,1f, UI_circle_ele_Disp_bg_DispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime));
        // Outgoing content and line tip follow the Disp_bg_DispMotion curve; incoming ones follow
        // the bound box UnDisp curve.
        UI_circle_ele_contentManager[UI_circle_ele_Displayed].localScale = new Vector3(value_Disp_bg_Disp, value_Disp_bg_Disp, value_Disp_bg_Disp);
        UI_circle_ele_line_GameObjectsManager[UI_circle_ele_Displayed].transform.GetChild(0).transform.localScale = new Vector3(value_Disp_bg_Disp, value_Disp_bg_Disp, value_Disp_bg_Disp);
        float value_Disp_bg_UnDisp = Mathf.Lerp(0f, 1f, UI_circle_ele_Disp_bg_boundbox_UnDispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime));
        UI_circle_ele_contentManager[UI_circle_ele_Displaying].localScale = new Vector3(value_Disp_bg_UnDisp, value_Disp_bg_UnDisp, value_Disp_bg_UnDisp);
        UI_circle_ele_line_GameObjectsManager[UI_circle_ele_Displaying].transform.GetChild(0).transform.localScale = new Vector3(value_Disp_bg_UnDisp, value_Disp_bg_UnDisp, value_Disp_bg_UnDisp);

        //底板的变化

        UI_circle_ele_disp_bg[UI_circle_ele_Displaying].localScale = new Vector3(Mathf.Lerp(0f, 72875f, UI_circle_ele_Disp_bg_DispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime*1.5f)), Mathf.Lerp(0f, 72875f, UI_circle_ele_Disp_bg_DispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)), 1);
        // Plates and bound boxes sample at 1.5× speed and reach their curve time 1 at progress
        // 2/3, about 0.33 s into the rotation.
        UI_circle_ele_disp_bg[UI_circle_ele_Displayed].localScale = new Vector3(Mathf.Lerp(0f, 72875f, UI_circle_ele_Disp_bg_UnDispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)), Mathf.Lerp(0f, 72875f, UI_circle_ele_Disp_bg_UnDispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)), 1);
        UI_circle_ele_disp_bg_boundbox[UI_circle_ele_Displaying].localScale = new Vector3(Mathf.Lerp(0f, 74332, UI_circle_ele_Disp_bg_boundbox_DispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)), Mathf.Lerp(0f, 47400, UI_circle_ele_Disp_bg_boundbox_DispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)), 1);
        UI_circle_ele_disp_bg_boundbox[UI_circle_ele_Displayed].localScale = new Vector3(Mathf.Lerp(0f, 74332, UI_circle_ele_Disp_bg_boundbox_UnDispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)), Mathf.Lerp(0f, 47400, UI_circle_ele_Disp_bg_boundbox_UnDispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)), 1);
        // The incoming layout moves from height 400 to 200 while the outgoing one moves back, both
        // on the same curve.
        UI_circle_ele_transform_layout[UI_circle_ele_Displaying].localPosition = new Vector3(0f,Mathf.Lerp(400f, 200f, UI_circle_ele_Disp_bg_boundbox_DispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)),0f);
        UI_circle_ele_transform_layout[UI_circle_ele_Displayed].localPosition = new Vector3(0f, Mathf.Lerp(200f, 400f, UI_circle_ele_Disp_bg_boundbox_DispMotion_AnimationCurve.Evaluate(UI_circle_TransferMotion_playedTime * 1.5f)), 0f);
        // Must run last so the next frame's increment starts from this frame's progress.
        UI_circle_TransferMotion_playedTime_pre = UI_circle_TransferMotion_playedTime;

    }
    /// <summary>
    /// Each line is placed at locationPos, aimed at its element's content and stretched to the
    /// distance between them.
    /// </summary>
    void UI_circle_line_motion_do()
    {
        for (int i = 0; i < UI_circle_ele_count; i++)
        {
            UI_circle_ele_line_GameObjectsManager[i].transform.position = locationPos;
            Vector3 relativePos = UI_circle_ele_contentManager[i].position - locationPos;
            UI_circle_ele_line_GameObjectsManager[i].transform.rotation = Quaternion.LookRotation(relativePos);
            var distance = Vector3.Distance(locationPos, UI_circle_ele_contentManager[i].position);
            // Dividing by this object's x scale offsets the parent's scale. For distance 2, R 1
            // and parent scale 0.5 this gives 4, 4 and 399.6. Only the line root is scaled, so a
            // child 0 set to zero stays hidden.
            UI_circle_ele_line_GameObjectsManager[i].transform.localScale = new Vector3(distance * UI_circle_ele_line_R / transform.localScale.x, distance * UI_circle_ele_line_R / transform.localScale.x, distance * 99.9f / transform.localScale.x);
        }
    }
    void UI_circle_line_close_do()
    {
        for (int i = 0; i < UI_circle_ele_count; i++)
        {
            // Zero scale hides the lines until the next opening positions them again.
            UI_circle_ele_line_GameObjectsManager[i].transform.localScale = Vector3.zero;
        }
    }
    /// <summary>
    /// Idle bobbing of each element's content; X and Y offsets are curve values times 8, Z times
    /// 24.
    /// </summary>
    void UI_circle_ele_bound_animation()
    {
        for(int i=0;i< UI_circle_ele_count; i++)
        {
            //水滴 缓动动画

            UI_circle_ele_contentManager[i].localPosition = new Vector3(UI_circle_ele_posAnim[UI_circle_ele_posAnimX_pick[i]].Evaluate(UI_circle_ele_posAnim_playTime[i])*8, UI_circle_ele_posAnim[UI_circle_ele_posAnimY_pick[i]].Evaluate(UI_circle_ele_posAnim_playTime[i])*8,UI_circle_ele_posAnim[UI_circle_ele_posAnimZ_pick[i]].Evaluate(UI_circle_ele_posAnim_playTime[i])*24);

            // The phase advances 2/speed per second, so one cycle takes 7.5, 10 or 12.5 s for
            // speeds 15, 20 and 25.
            UI_circle_ele_posAnim_playTime[i] += Time.deltaTime * 2f / UI_circle_ele_bound_animation_playSpeed[UI_circle_ele_contentManager_boundAni_playSpeed_pick[i]];
            if (UI_circle_ele_posAnim_playTime[i]>=1f)
            {
                // Wraps to 0 and drops any overshoot.
                UI_circle_ele_posAnim_playTime[i] = 0;
            }
        }
    }
    #endregion


    #region 销毁部分
    /// <summary>
    /// Destroys the elements, with the plates parented under them, and the lines. The count starts
    /// at 1, so this loop runs once even if UI_circle_create never ran; the null checks cover that
    /// case.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < UI_circle_ele_count; i++)
        {
            if ((UI_circle_ele_GameObjectsManager != null) && (UI_circle_ele_GameObjectsManager[i] != null))
            {
                Destroy(UI_circle_ele_GameObjectsManager[i]);
            }
            if ((UI_circle_ele_line_GameObjectsManager !=null) && (UI_circle_ele_line_GameObjectsManager[i]!=null))
            {
                Destroy(UI_circle_ele_line_GameObjectsManager[i]);
            }
        }
        // With count 0, later loops do nothing until UI_circle_create runs again. Setting finish
        // to true lets a new rotation be accepted.
        UI_circle_ele_count = 0;
        UI_circle_motion_create_isOn = false;
        UI_circle_motion_close_isOn = false;
        UI_circle_motion_isCreate = false;
        UI_circle_motion_playedTime = 0f;
        UI_circle_TransferMotion_isOn = false;
        UI_circle_TransferMotion_playedTime = 0f;
        UI_circle_TransferMotion_playedTime_pre = 0f;
        UI_circle_TransferMotion_finish = true;
    }
    #endregion


}
