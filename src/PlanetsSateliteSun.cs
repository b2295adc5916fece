/*
 * Builds a scene around one of ten body views, chosen by the keys 0 to 9 in Update, and can also
 * hide everything. Each build places and scales a sun object, clones a satellite prefab once per
 * moon, and toggles the view's effect objects. Positions and spins come from PlanetTransform at a
 * single moment captured in Start. Each build destroys the clones from the previous build. It
 * pushes the new clones' first children to a galaxy_env_paraset component and writes sun-direction
 * vectors into shader properties. Update repeats that lighting pass once, the first time the
 * ARManager reports tracking as not lost.
 */
using UnityEngine;
using System;

public class PlanetsSateliteSun : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start on the GameObject named Managers; Update reads its tracking state every
    /// frame.
    /// </summary>
    ARManager armanager;
    /// <summary>
    /// Hidden by the -1 case and re-shown by every other build. Its world position is the source of
    /// every light-direction vector this class writes.
    /// </summary>
    public Transform SunTrans;
    /// <summary>
    /// Parent of every satellite clone. Deactivating it in the -1 case hides clones that are still
    /// alive but not yet destroyed.
    /// </summary>
    public Transform SateLite_TransformManager;
    /// <summary>
    /// Prefab cloned once per satellite. The code always works through GetChild(0) and its
    /// MeshRenderer, so the prefab must keep a renderer-bearing first child.
    /// </summary>
    public GameObject SateLitesTrans;
    /// <summary>
    /// Satellites of the current view. Its length drives calcLightDir in Update and the arrays
    /// built at the end of currentPlanetEnv. It is empty after the -1 case and in views 0 and 1.
    /// </summary>
    GameObject[] SateLites;
    /// <summary>
    /// First child of each current satellite, handed to galaxy_env_paraset after each build.
    /// </summary>
    GameObject[] satelite_shape;
    /// <summary>
    /// Clones from the last completed build; the next build destroys these before creating new
    /// ones.
    /// </summary>
    GameObject[] created_satelites;
    /// <summary>
    /// Stays false until the first full build. It guards the destroy loop, because
    /// created_satelites is null before that.
    /// </summary>
    bool createdGalaxy;

    /// <summary>
    /// Given to the single clone in view 8, so that satellite is drawn with this material. The
    /// effect objects below are switched on or off by every build.
    /// </summary>
    public Material earth;
    public GameObject earth_cloud;
    public GameObject earth_atmosphere;
    public GameObject venus_atmosphere;
    public GameObject satrun_env;
    public GameObject Uranus_env;

    /// <summary>
    /// Assigned to the first child's renderer of clones: moon in view 2, satelite for the other
    /// multi-moon views, Io only on clone 0 of view 4. Triton goes on the clone in view 7 and
    /// Charon on the clone in view 9.
    /// </summary>
    public Material moon;
    public Material satelite;
    public Material Io;
    public Material Charon;
    public Material Triton;
    /// <summary>
    /// Set only in Start, so every NowTimestamp read during the session passes the same moment to
    /// PlanetTransform.CalcTime.
    /// </summary>
    DateTime utcNow;

    /// <summary>
    /// True until Update first sees a tracking state other than TOS_Lost. It then allows exactly
    /// one extra lighting pass.
    /// </summary>
    bool modiGalaxy_para = true;

    //太陽跟行星的真實距離(公里)
    //水星、金星、地球、火星、木星、土星、天王星、海王星、月球、冥王星
    static float[] RealDis_Sun_Planet_km = new float[] {
        57900000.0f,
        108200000.0f,
        149597890.0f,
        227940000.0f,
        816620000.0f,
        1429400000.0f,
        2869000000.0f,
        4504000000.0f,
        149597890.0f,
        7378017300.0f,
    };

    //太陽真實半徑(公里)
    static float Real_Sun_R_km = 1384376.0f;

    //衛星跟行星的真實距離(公里)

    //地球月球距離
    static float[] RealDis_Planet_Satelite_km_2 = new float[] {
        384400f       
    };

    //衛星的真實半徑(公里)
    static float[] Real_Satelite_R_km_0 = new float[] {
        0f,
    };

    static float[] Real_Satelite_R_km_1 = new float[] {
        0f,
    };

    /// <summary>
    /// Each Real_Satelite_R_km_N table serves view N of currentPlanetEnv. Entry i sizes
    /// SateLites[i], so its length must be at least the count that case allocates, or the loop
    /// throws an index error.
    /// </summary>
    static float[] Real_Satelite_R_km_2 = new float[] {
        3474.2f,      
    };

    /// <summary>
    /// Two radii for view 3. Entry 0 sizes the clone placed from PlanetTransform index 10, and
    /// entry 1 the clone placed from index 11.
    /// </summary>
    static float[] Real_Satelite_R_km_3 = new float[] {
        22.2f,
        12.4f,
    };

    /// <summary>
    /// View 4 radii. Entry 0 sizes the clone that later gets the Io material, and entries 0 to 3
    /// pair with PlanetTransform indices 12 to 15.
    /// </summary>
    static float[] Real_Satelite_R_km_4 = new float[] {
        3642.6f,
        3121.6f,
        5268.2f,
        4820.6f,
    };

    /// <summary>
    /// Six radii for view 5, paired in order with PlanetTransform indices 16 to 21.
    /// </summary>
    static float[] Real_Satelite_R_km_5 = new float[] {
        397.2f,
        504.2f,
        1066f,
        1122.8f,
        1528.6f,
        5152f,
    };

    /// <summary>
    /// Five radii for view 6, paired in order with PlanetTransform indices 22 to 26.
    /// </summary>
    static float[] Real_Satelite_R_km_6 = new float[] {
        1157.8f,
        1169.4f,
        1577.8f,
        1522.8f,
        471.6f,
    };

    /// <summary>
    /// Single radius for the view 7 clone, which is placed from PlanetTransform index 27.
    /// </summary>
    static float[] Real_Satelite_R_km_7 = new float[] {
        5413.6f,
    };

    /// <summary>
    /// Sizes the clone that view 8 draws with the earth material. The value equals entry 2 of
    /// Real_Planet_R_km.
    /// </summary>
    static float[] Real_Satelite_R_km_8 = new float[] {
        12741.56f,
    };

    /// <summary>
    /// Single radius for the view 9 clone, which is placed from PlanetTransform index 28.
    /// </summary>
    static float[] Real_Satelite_R_km_9 = new float[] {
        2414.0f,
    };

    //行星的半徑(公里)
    //水星、金星、地球、火星、木星、土星、天王星、海王星、衛星(月球)、(冥王星)
    static float[] Real_Planet_R_km = new float[] {
       4879.4f,
       12103.6f,
       12741.56f,
       6679.0f,
       139822.0f,
       120536.0f,
       51118.0f,
       49528.0f,
       3474.2f,
       2374.0f,
    };

    //公里換算成Grid的比例
    //水星、金星、地球、火星、木星、土星、天王星、海王星、月球、冥王星
    static float[] KmToGrid = new float[] {
        0.02920441f,
        0.011773356f,
        0.011183874f,
        0.021335530f,
        0.0010191529f,
        0.0011822194f,
        0.0027876678f,
        0.0028771604f,
        0.04101664f,
        0.060025275F,
    };

    /// <summary>
    /// Per-view multiplier used both for the sun's size and for its distance. For view 2 the sun
    /// scale is 1384376 × 0.011183874 × 0.00298849329 × 142.5 × 0.05, which comes to about 330.
    /// </summary>
    static float[] scaleValueSun = new float[] {
        0.0029569434f,
        0.003925025f,
        0.00298849329f,
        0.0010281253f,
        0.0060077332f,
        0.0029588172f,
        0.0006251705f,
        0.00038584028f,
        0.00081486279f,
        0.000011290058f,
    };

    /// <summary>
    /// Per-view multiplier for satellite size and distance. Entries 0 and 1 are zero, and views 0
    /// and 1 create no satellites. For the view 2 moon: 3474.2 × 0.011183874 × 1.0467353 × 7.125 ≈
    /// 290.
    /// </summary>
    static float[] scaleValueSatelite = new float[] {
        0f,
        0f,
        1.0467353f,
        8.990443f,
        2.344892f,
        3.115276f,
        2.7664049f,
        4.408236f,
        0.28540993f,
        3.8305871f,
    };

    //根據衛星數量決定光頻方向
    void calcLightDir( int sateliteCount ) {
        // Expects SateLites to hold at least sateliteCount clones, each with a renderer on child
        // 0. The vector is world origin minus the sun's world position, so it points from the sun
        // toward the origin. Reading Renderer.material gives each clone its own material instance,
        // so the values are set per clone.
        for (int i = 0; i < sateliteCount; ++i) {
            Material mat = SateLites[i].transform.GetChild(0).GetComponent<Renderer>().material;
            mat.SetVector("_SunLightDir", new Vector3(0.0f, 0.0f, 0.0f) - SunTrans.position);
        }
    }
    //地球比較特別
    void calcLightDirForEarth() {
        // Writes the sun's world position itself, not its negation, into _KeyLightDir. This is the
        // opposite sign from _SunLightDir above. SetVector works even while these objects are
        // inactive.
        earth_cloud.GetComponent<MeshRenderer>().material.SetVector("_KeyLightDir", SunTrans.position);
        earth_atmosphere.GetComponent<MeshRenderer>().material.SetVector("_KeyLightDir", SunTrans.position);
    }

    //金星比較特別
    void calcLightDirForVenus() {
        // Same convention as calcLightDirForEarth, applied to the single Venus atmosphere
        // renderer.
        venus_atmosphere.GetComponent<MeshRenderer>().material.SetVector("_KeyLightDir", SunTrans.position);
    }
    //冥衛一也特別
    void calcLightDirForCharon() {
        // Writes to the Charon material field directly rather than through a renderer, after
        // calcLightDir has set the clone's own _SunLightDir.
        Charon.SetVector("_KeyLightDir", SunTrans.position);
    }

    /// <summary>
    /// Rebuilds the scene for view currentPlanet: -1 hides everything, 0 to 9 build a view. Any
    /// other value throws an index error at the sun-scale line, after the sun and satellite parent
    /// have been reactivated but before anything is destroyed.
    /// </summary>
    public void currentPlanetEnv( int currentPlanet )
    {
        // This branch replaces SateLites but does not destroy the earlier clones; they only become
        // invisible through their parent. createdGalaxy and created_satelites are left as they
        // were, so the next real build still destroys them.
        if (currentPlanet == -1) {
            SateLites = new GameObject[0];
            earth_cloud.SetActive(false);
            earth_atmosphere.SetActive(false);
            venus_atmosphere.SetActive(false);
            SunTrans.gameObject.SetActive(false);
            SateLite_TransformManager.gameObject.SetActive(false);
            satrun_env.SetActive(false);
            Uranus_env.SetActive(false);
            return;
        }
        else {
            SunTrans.gameObject.SetActive(true);
            SateLite_TransformManager.gameObject.SetActive(true);
        }

        // Throws for any index outside 0 to 9 because of the table lookups. Sun size is radius ×
        // KmToGrid × scaleValueSun × 142.5 × 0.05 for the chosen view.
        float presumescaleSun = ((Real_Sun_R_km * KmToGrid[currentPlanet]) * scaleValueSun[currentPlanet]) * 142.5f * 0.05f;
        //太陽的大小
        SunTrans.localScale = new Vector3(presumescaleSun, presumescaleSun , presumescaleSun);
        float presumescaleSat = 1;

        // Unity's Destroy takes effect at the end of the frame. The new clones go into a freshly
        // allocated SateLites, so nothing below touches the old ones.
        if ( createdGalaxy ) {
            for (int i = 0; i < created_satelites.Length; ++i) {
                if (created_satelites[i] != null) {
                    GameObject.Destroy(created_satelites[i]);
                }
            }
        }
       

        // Only 0 to 9 reach here. Each case allocates and fills SateLites, then places the sun at
        // the negation of the body's scaled PlanetTransform position. It sets this object's
        // rotation to the inverse of the body's PlanetTransform rotation, sets light directions,
        // and toggles the effect objects for that view.
        switch (currentPlanet) {
            case 0:
                {
                    // The empty array keeps calcLightDir and the copy loop after the switch as
                    // no-ops for this view.
                    SateLites = new GameObject[0];
                    //不可修改SateLites數量，否則會影響整體結果
                    //水星 大小和太陽間的距離
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 0) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    // Negating the body's offset puts the sun on the opposite side of this
                    // object's local origin, so the scene is centred on the body rather than the
                    // sun.
                    Vector3 flipPosi = Vector3.zero - posi;
                    // 24/171 is shared by every placement in this method, and the last factor
                    // differs per view.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 2.5837286f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 0, Vector3.up));

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(false);

                    //土星環境
                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(false);
                    break;
                }
            case 1:
                {
                    SateLites = new GameObject[0];
                    //不可修改SateLites數量，否則會影響整體結果
                    //金星 大小和太陽間的距離
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 1) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    Vector3 flipPosi = Vector3.zero - posi;
                    // Venus has no satellites. The light vector is written before venus_atmosphere
                    // is activated, which is fine because SetVector does not depend on the object
                    // being active.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 1.3826052f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 1, Vector3.up));

                    //設定太陽方向
                    calcLightDirForVenus();

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(true);

                    //土星環境
                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(false);
                    break;
                }
            case 2:
                {
                    // One clone, drawn with the moon material.
                    SateLites = new GameObject[1];

                    //創造目標衛星數量的複數衛星
                    for (int i = 0; i < SateLites.Length; ++i) {
                        SateLites[i] = Instantiate(SateLitesTrans, SateLite_TransformManager);
                        SateLites[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = moon;
                    }

                    //月球大小
                    presumescaleSat = (((Real_Satelite_R_km_2[0] * KmToGrid[currentPlanet]) * scaleValueSatelite[currentPlanet])) * 142.5f * 0.05f;
                    // Uses entry 0 of the view 2 radius table; with the tables above the scale is
                    // about 290.
                    SateLites[0].transform.localScale = new Vector3(presumescaleSat, presumescaleSat, presumescaleSat);
                    //地球到月球的距離、自轉
                    Vector3 satposi = PlanetTransform.GetPosition(NowTimestamp, 8) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    // PlanetTransform index 8 gives the moon's offset. Every satellite placement
                    // then multiplies by the single distance entry 384400, the view's KmToGrid and
                    // scaleValueSatelite, 24/171, and 389.17245.
                    SateLites[0].transform.localPosition = satposi * (24f / 171f) * 389.17245f;
                    SateLites[0].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 8, Vector3.up);

                    //地球 大小和太陽間的距離
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 2) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    // Worked case: if GetPosition returned (1,0,0), then 149597890 × 0.011183874 ×
                    // 0.00298849329 ≈ 5000. After negation and the 24/171 factor, the sun would
                    // sit near (-702, 0, 0).
                    Vector3 flipPosi = Vector3.zero - posi;
                    // The Earth view uses a last factor of 1, where the other views use their own
                    // constants.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 1f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 2, Vector3.up));

                    //設定太陽方向
                    calcLightDir(1);
                    // calcLightDir(1) matches the single clone made in this case. Earth then also
                    // gets its own key-light vectors.
                    calcLightDirForEarth();

                    //開啟地球環境
                    earth_cloud.SetActive(true);
                    earth_atmosphere.SetActive(true);
                    venus_atmosphere.SetActive(false);
                    //土星環境
                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(false);
                    break;
                }
            case 3:
                {
                    // Two clones. The scale is computed inside the loop because each takes its own
                    // radius from Real_Satelite_R_km_3.
                    SateLites = new GameObject[2];

                    //創造目標衛星數量的複數衛星
                    for (int i = 0; i < SateLites.Length; ++i) {
                        SateLites[i] = Instantiate(SateLitesTrans, SateLite_TransformManager);
                        SateLites[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = satelite;
                        // Scale formula: radius × KmToGrid[3] × scaleValueSatelite[3] × 142.5 ×
                        // 0.05.
                        presumescaleSat = (((Real_Satelite_R_km_3[i] * KmToGrid[currentPlanet]) * scaleValueSatelite[currentPlanet])) * 142.5f * 0.05f;
                        SateLites[i].transform.localScale = new Vector3(presumescaleSat, presumescaleSat, presumescaleSat);
                    }

                    //火星距離
                    Vector3 satposi = PlanetTransform.GetPosition(NowTimestamp, 10) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[0].transform.localPosition = satposi * (24f / 171f) * 389.17245f;

                    Vector3 satposi2 = PlanetTransform.GetPosition(NowTimestamp, 11) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[1].transform.localPosition = satposi2 * (24f / 171f) * 389.17245f;

                    //自轉
                    SateLites[0].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 10, Vector3.up);
                    SateLites[1].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 11, Vector3.up);

                    //火星 大小和太陽間的距離
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 3) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    Vector3 flipPosi = Vector3.zero - posi;
                    // Places the sun for view 3 with that view's own last factor.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 0.6563038f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 3, Vector3.up));

                    //設定太陽方向
                    calcLightDir(2);

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(false);

                    //土星環境
                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(false);
                    break;
                }
            case 4:
                {
                    // Four clones, sized in the loop from Real_Satelite_R_km_4.
                    SateLites = new GameObject[4];

                    //創造目標衛星數量的複數衛星
                    for (int i = 0; i < SateLites.Length; ++i) {
                        SateLites[i] = Instantiate(SateLitesTrans, SateLite_TransformManager);
                        SateLites[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = satelite;
                        presumescaleSat = (((Real_Satelite_R_km_4[i] * KmToGrid[currentPlanet]) * scaleValueSatelite[currentPlanet])) * 142.5f * 0.05f;
                        SateLites[i].transform.localScale = new Vector3(presumescaleSat, presumescaleSat, presumescaleSat);
                    }
                    // Runs after the loop, so only clone 0 swaps the shared satelite material for
                    // Io.
                    SateLites[0].transform.GetChild(0).GetComponent<MeshRenderer>().material = Io;


                    //木星距離
                    Vector3 satposi = PlanetTransform.GetPosition(NowTimestamp, 12) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[0].transform.localPosition = satposi * (24f / 171f) * 389.17245f;

                    Vector3 satposi2 = PlanetTransform.GetPosition(NowTimestamp, 13) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[1].transform.localPosition = satposi2 * (24f / 171f) * 389.17245f;


                    Vector3 satposi3 = PlanetTransform.GetPosition(NowTimestamp, 14) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[2].transform.localPosition = satposi3 * (24f / 171f) * 389.17245f;

                    Vector3 satposi4 = PlanetTransform.GetPosition(NowTimestamp, 15) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[3].transform.localPosition = satposi4 * (24f / 171f) * 389.17245f;

                    //自轉
                    SateLites[0].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 12, Vector3.up);
                    SateLites[1].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 13, Vector3.up);
                    SateLites[2].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 14, Vector3.up);
                    SateLites[3].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 15, Vector3.up);

                    //木星 大小和太陽間的距離
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 4) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    Vector3 flipPosi = Vector3.zero - posi;
                    // Places the sun for view 4 with that view's own last factor.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 0.18319155f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 4, Vector3.up));

                    //設定太陽方向
                    calcLightDir(4);

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(false);

                    //土星環境
                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(false);
                    break;
                }
            case 5:
                {
                    // Six clones for PlanetTransform indices 16 to 21. This is the only view that
                    // turns satrun_env on.
                    SateLites = new GameObject[6];

                    //創造目標衛星數量的複數衛星
                    for (int i = 0; i < SateLites.Length; ++i) {
                        SateLites[i] = Instantiate(SateLitesTrans, SateLite_TransformManager);
                        SateLites[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = satelite;
                        presumescaleSat = (((Real_Satelite_R_km_5[i] * KmToGrid[currentPlanet]) * scaleValueSatelite[currentPlanet])) * 142.5f * 0.05f;
                        SateLites[i].transform.localScale = new Vector3(presumescaleSat, presumescaleSat, presumescaleSat);
                    }

                    //土星距離
                    Vector3 satposi = PlanetTransform.GetPosition(NowTimestamp, 16) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[0].transform.localPosition = satposi * (24f / 171f) * 389.17245f;

                    Vector3 satposi2 = PlanetTransform.GetPosition(NowTimestamp, 17) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[1].transform.localPosition = satposi2 * (24f / 171f) * 389.17245f;


                    Vector3 satposi3 = PlanetTransform.GetPosition(NowTimestamp, 18) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[2].transform.localPosition = satposi3 * (24f / 171f) * 389.17245f;

                    Vector3 satposi4 = PlanetTransform.GetPosition(NowTimestamp, 19) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[3].transform.localPosition = satposi4 * (24f / 171f) * 389.17245f;

                    Vector3 satposi5 = PlanetTransform.GetPosition(NowTimestamp, 20) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[4].transform.localPosition = satposi5 * (24f / 171f) * 389.17245f;

                    Vector3 satposi6 = PlanetTransform.GetPosition(NowTimestamp, 21) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[5].transform.localPosition = satposi6 * (24f / 171f) * 389.17245f;

                    //自轉
                    SateLites[0].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 16, Vector3.up);
                    SateLites[1].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 17, Vector3.up);
                    SateLites[2].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 18, Vector3.up);
                    SateLites[3].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 19, Vector3.up);
                    SateLites[4].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 20, Vector3.up);
                    SateLites[5].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 21, Vector3.up);

                    //土星 大小和太陽間的距離
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 5) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    Vector3 flipPosi = Vector3.zero - posi;
                    // Places the sun for view 5 with that view's own last factor.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 0.10465782f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 5, Vector3.up));

                    //設定太陽方向
                    calcLightDir(6);

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(false);

                    //土星環境
                    satrun_env.SetActive(true);
                    Uranus_env.SetActive(false);
                    break;
                }
            case 6:
                {
                    // Five clones for PlanetTransform indices 22 to 26. This is the only view that
                    // turns Uranus_env on.
                    SateLites = new GameObject[5];

                    //創造目標衛星數量的複數衛星
                    for (int i = 0; i < SateLites.Length; ++i) {
                        SateLites[i] = Instantiate(SateLitesTrans, SateLite_TransformManager);
                        SateLites[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = satelite;
                        presumescaleSat = (((Real_Satelite_R_km_6[i] * KmToGrid[currentPlanet]) * scaleValueSatelite[currentPlanet])) * 142.5f * 0.05f;
                        SateLites[i].transform.localScale = new Vector3(presumescaleSat, presumescaleSat, presumescaleSat);
                    }

                    //天王星星距離
                    Vector3 satposi = PlanetTransform.GetPosition(NowTimestamp, 22) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[0].transform.localPosition = satposi * (24f / 171f) * 389.17245f;

                    Vector3 satposi2 = PlanetTransform.GetPosition(NowTimestamp, 23) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[1].transform.localPosition = satposi2 * (24f / 171f) * 389.17245f;


                    Vector3 satposi3 = PlanetTransform.GetPosition(NowTimestamp, 24) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[2].transform.localPosition = satposi3 * (24f / 171f) * 389.17245f;

                    Vector3 satposi4 = PlanetTransform.GetPosition(NowTimestamp, 25) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[3].transform.localPosition = satposi4 * (24f / 171f) * 389.17245f;

                    Vector3 satposi5 = PlanetTransform.GetPosition(NowTimestamp, 26) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    SateLites[4].transform.localPosition = satposi5 * (24f / 171f) * 389.17245f;

                    //自轉
                    SateLites[0].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 22, Vector3.up);
                    SateLites[1].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 23, Vector3.up);
                    SateLites[2].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 24, Vector3.up);
                    SateLites[3].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 25, Vector3.up);
                    SateLites[4].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 26, Vector3.up);
                    
                    //天王星 大小和太陽間的距離
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 6) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    Vector3 flipPosi = Vector3.zero - posi;
                    // Places the sun for view 6 with that view's own last factor.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 0.052142866f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 6, Vector3.up));

                    //設定太陽方向
                    calcLightDir(5);

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(false);

                    //土星環境
                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(true);
                    // LookRotation turns Uranus_env's forward axis toward the sun's world position
                    // as seen from the world origin. It must run after the sun's position and this
                    // object's rotation are set, because both change that world position.
                    Uranus_env.transform.rotation = Quaternion.LookRotation(SunTrans.transform.position);

                    break;

                }
            case 7:
                {
                    // One clone, using Triton's material and PlanetTransform index 27. Unlike the
                    // other views, all placement happens inside the loop.
                    SateLites = new GameObject[1];

                    //創造目標衛星數量的複數衛星
                    for (int i = 0; i < SateLites.Length; ++i) {
                        SateLites[i] = Instantiate(SateLitesTrans, SateLite_TransformManager);
                        SateLites[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = Triton;
                        // A fixed local rotation on the child only. The root's localRotation, set
                        // later in the loop, stacks on top of it.
                        SateLites[i].transform.GetChild(0).transform.Rotate(-30.255f, 124.101f, -90.57001f, Space.Self);
                        presumescaleSat = (((Real_Satelite_R_km_7[i] * KmToGrid[currentPlanet]) * scaleValueSatelite[currentPlanet])) * 142.5f * 0.05f;
                        SateLites[i].transform.localScale = new Vector3(presumescaleSat, presumescaleSat, presumescaleSat);

                        Vector3 satposi = PlanetTransform.GetPosition(NowTimestamp, 27) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                        SateLites[i].transform.localPosition = satposi * (24f / 171f) * 389.17245f;

                        //自轉
                        SateLites[i].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 27, Vector3.up);
                    }

                    //海王星
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 7) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    Vector3 flipPosi = Vector3.zero - posi;
                    // Places the sun for view 7 with that view's own last factor.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 0.03321445f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 7, Vector3.up));

                    //設定太陽方向
                    calcLightDir(1);

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(false);

                    //土星環境
                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(false);
                    break;
                }
            case 8:
                {
                    // View 8 centres on index 8. The single clone uses the earth material and sits
                    // at the negated index 8 offset, on the opposite side of the origin. It spins
                    // with index 2's rotation.
                    SateLites = new GameObject[1];

                    //創造目標衛星數量的複數衛星
                    for (int i = 0; i < SateLites.Length; ++i) {
                        SateLites[i] = Instantiate(SateLitesTrans, SateLite_TransformManager);
                        SateLites[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = earth;

                        presumescaleSat = (((Real_Satelite_R_km_8[i] * KmToGrid[currentPlanet]) * scaleValueSatelite[currentPlanet])) * 142.5f * 0.05f;
                        SateLites[i].transform.localScale = new Vector3(presumescaleSat, presumescaleSat, presumescaleSat);

                        Vector3 satposi = PlanetTransform.GetPosition(NowTimestamp, 8) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                        Vector3 flipsatposi = Vector3.zero - satposi;
                        SateLites[i].transform.localPosition = flipsatposi * (24f / 171f) * 389.17245f;

                        //自轉
                        SateLites[i].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 2, Vector3.up);
                    }

                    //太陽
                    Vector3 p = PlanetTransform.GetPosition(NowTimestamp, 8) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                    Vector3 p2 = PlanetTransform.GetPosition(NowTimestamp, 2) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    Vector3 pp = p + p2;
                    Vector3 fp = Vector3.zero - pp;
                    SunTrans.localPosition = fp * (24f / 171f) * 1f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 8, Vector3.up));

                    //設定太陽方向
                    calcLightDir(1);

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(false);

                    //土星環境
                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(false);
                    break;
                }
            case 9:
                {
                    // One clone with the Charon material, placed and spun from PlanetTransform
                    // index 28.
                    SateLites = new GameObject[1];

                    //創造目標衛星數量的複數衛星
                    for (int i = 0; i < SateLites.Length; ++i) {
                        SateLites[i] = Instantiate(SateLitesTrans, SateLite_TransformManager);
                        SateLites[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = Charon;
                        // A fixed local rotation on the child mesh only. It combines with the root
                        // rotation set a few lines below.
                        SateLites[i].transform.GetChild(0).transform.Rotate(-146.588f, -61.32098f, 36.875f, Space.Self);
                        presumescaleSat = (((Real_Satelite_R_km_9[i] * KmToGrid[currentPlanet]) * scaleValueSatelite[currentPlanet])) * 142.5f * 0.05f;
                        SateLites[i].transform.localScale = new Vector3(presumescaleSat, presumescaleSat, presumescaleSat);

                        Vector3 satposi = PlanetTransform.GetPosition(NowTimestamp, 28) * RealDis_Planet_Satelite_km_2[0] * KmToGrid[currentPlanet] * scaleValueSatelite[currentPlanet];
                        SateLites[i].transform.localPosition = satposi * (24f / 171f) * 389.17245f;

                        //自轉
                        SateLites[i].transform.localRotation = PlanetTransform.GetRotation(NowTimestamp, 28, Vector3.up);
                    }

                    //冥王星
                    Vector3 posi = PlanetTransform.GetPosition(NowTimestamp, 9) * RealDis_Sun_Planet_km[currentPlanet] * KmToGrid[currentPlanet] * scaleValueSun[currentPlanet];
                    Vector3 flipPosi = Vector3.zero - posi;
                    // Places the sun for view 9 with that view's own last factor.
                    SunTrans.localPosition = flipPosi * (24f / 171f) * 0.020276163f;

                    //公轉、自轉
                    transform.localRotation = Quaternion.Inverse(PlanetTransform.GetRotation(NowTimestamp, 9, Vector3.up));

                    //設定太陽方向
                    calcLightDir(1);
                    // Must follow calcLightDir(1). That call covers the clone's own material
                    // instance, while this one sets the Charon material field.
                    calcLightDirForCharon();

                    //關閉地球環境
                    earth_cloud.SetActive(false);
                    earth_atmosphere.SetActive(false);
                    venus_atmosphere.SetActive(false);

                    satrun_env.SetActive(false);
                    Uranus_env.SetActive(false);
                    break;
                }
        }

        // Rebuilt on every build so the destroy loop next time sees exactly this build's clones.
        // Views 0 and 1 yield empty arrays.
        satelite_shape = new GameObject[SateLites.Length];
         created_satelites = new GameObject[SateLites.Length];
        for (int i = 0; i < SateLites.Length; ++i) {
            satelite_shape[i] = SateLites[i].transform.GetChild(0).gameObject;
            created_satelites[i] = SateLites[i];
        }
        

        // Requires a galaxy_env_paraset on the same GameObject; if it is missing, GetComponent
        // yields null and this line throws.
        GetComponent<galaxy_env_paraset>().satelite_shape = satelite_shape;

        // Set only after a full build, so the first call's destroy loop never touches a null
        // created_satelites.
        createdGalaxy = true;

    }



    /// <summary>
    /// Recomputed on each read, but utcNow never changes after Start, so every read passes the same
    /// moment.
    /// </summary>
    float NowTimestamp
    {
        get
        {
            return PlanetTransform.CalcTime(utcNow);
        }
    }

    /// <summary>
    /// The ARManager lookup must succeed here because Update dereferences it every frame.
    /// </summary>
    void Start () {
        armanager = GameObject.Find("Managers").GetComponent<ARManager>();

        utcNow = System.DateTime.UtcNow;

        earth_cloud.SetActive(false);
        earth_atmosphere.SetActive(false);
        venus_atmosphere.SetActive(false);
        satrun_env.SetActive(false);
        Uranus_env.SetActive(false);

        // The -1 case leaves SateLites as an empty array, so Update's SateLites.Length never meets
        // a null array.
        currentPlanetEnv(-1);

    }
	
	void Update () {
        // Runs at most once, on the first frame tracking is not TOS_Lost. It re-applies the light
        // vectors for whatever view is current then.
        if (modiGalaxy_para && armanager.mCurTrackingResultInfo.mCurTrackingObjState != TrackingResultInfo.TrackingObjectState.TOS_Lost) {
            calcLightDir(SateLites.Length);
            calcLightDirForEarth();
            calcLightDirForVenus();
            modiGalaxy_para = false;
        }
        // Each pressed key triggers a full rebuild. If several are pressed in one frame, they run
        // in order, and the last one's clones survive while the earlier ones are destroyed by the
        // later calls.
        if(Input.GetKeyDown("0")) {
            currentPlanetEnv(0);
        }
        if (Input.GetKeyDown("1")) { 
            currentPlanetEnv(1);
        }
        if (Input.GetKeyDown("2")) {
            currentPlanetEnv(2);
        }
        if (Input.GetKeyDown("3")) { 
            currentPlanetEnv(3);
        }
        if (Input.GetKeyDown("4")) { 
            currentPlanetEnv(4);
        }
        if (Input.GetKeyDown("5")) { 
            currentPlanetEnv(5);
        }
        if (Input.GetKeyDown("6")) { 
            currentPlanetEnv(6);
        }
        if (Input.GetKeyDown("7")) {
            currentPlanetEnv(7);
        }
        if (Input.GetKeyDown("8")) { 
            currentPlanetEnv(8);
        }
        if (Input.GetKeyDown("9"))
        { 
            currentPlanetEnv(9);
        }
    }
}
