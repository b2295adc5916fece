/*
 * Fades the galaxy environment and its planet effects in when tracking is found and out when it is
 * lost, and records the distance from the AR camera to the moon target. The two public trigger
 * methods set a direction and a running flag. Update then moves galaxy_env_playedTime up or down
 * by half of deltaTime, evaluates galaxy_env_animatorCurve at that time, and writes the result
 * into alpha or gain values on many materials. The first two children are visible while a fade
 * runs and are hidden again once a fade-out reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class galaxy_env_paraset : MonoBehaviour {
    ARManager armanager;

    /// <summary>
    /// ARCamera and Moon_basic are located by scene path in Start.
    /// </summary>
    GameObject ARCamera;
    GameObject Moon_basic;
    /// <summary>
    /// Public so that HoleModeScript can display it.
    /// </summary>
    public float dis_Moon_basicToARCamera = 0f;

    /// <summary>
    /// Fade direction, stored as the int value of ARManager.TrackState; InView fades in, and any
    /// other value fades out.
    /// </summary>
    public int galaxy_env_animator_trackState = (int)ARManager.TrackState.InView;
    private bool galaxy_env_animator_change = false;
    /// <summary>
    /// Fade progress on the curve's time axis; it is not clamped, so it can end slightly past 0 or
    /// 1.
    /// </summary>
    private float galaxy_env_playedTime = 0f;
    public AnimationCurve galaxy_env_animatorCurve;

    public GameObject Moon_basci_objectAR;

    public GameObject sun;
    public GameObject sun_ray;
    public GameObject venus_atmosphere;
    public GameObject earth_cloud;
    public GameObject earth_atmosphere;
    public GameObject saturn_shadow;
    public GameObject saturn_ring;
    public GameObject uranus_ring;

    public GameObject[] satelite_shape;


    void Start () {
		armanager = GameObject.Find("Managers").GetComponent<ARManager>();
        ARCamera = GameObject.Find("ARCamera");
        Moon_basic = GameObject.Find("PlanetTarget/Moon_basic");

        // Both children start hidden and appear only when a fade begins.
        this.transform.GetChild(0).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        // While tracking is lost, the last measured distance is kept.
        if (armanager.mCurTrackingResultInfo.mCurTrackingObjState != TrackingResultInfo.TrackingObjectState.TOS_Lost)
        {
            dis_Moon_basicToARCamera = Vector3.Distance(ARCamera.GetComponent<Transform>().position, Moon_basic.GetComponent<Transform>().position);
        }
        if (galaxy_env_animator_change == true)
        {
            // Reactivated on every frame of either fade, so reversing a fade-out brings the
            // children back.
            this.transform.GetChild(0).gameObject.SetActive(true);
            this.transform.GetChild(1).gameObject.SetActive(true);

            if (galaxy_env_animator_trackState == (int)ARManager.TrackState.InView)
            {
                // Progress advances by half of deltaTime per frame, so a full fade from 0 to 1
                // takes about 2 s, or about 120 frames at 60 fps.
                galaxy_env_playedTime = galaxy_env_playedTime + (Time.deltaTime * 0.5f);

                // Only alpha, or a gain derived from it, changes here, while the RGB values stay
                // fixed per material. Factors such as 0.3, 0.85, 0.28, 0.5 and 0.4 scale each
                // effect's peak.
                gameObject.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                Moon_basci_objectAR.GetComponent<MeshRenderer>().material.SetColor("_MainColor",new Color(0.0f, 0.0f, 0.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                Moon_basci_objectAR.GetComponent<MeshRenderer>().material.SetFloat("_EdgeExp", galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)*.3f);
                Moon_basci_objectAR.GetComponent<MeshRenderer>().material.SetFloat("_shadowAdd", galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) * .85f);
                sun.GetComponent<MeshRenderer>().material.SetFloat("_AlphaGain", galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime));
                sun_ray.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                earth_cloud.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                earth_atmosphere.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(0.067f, 0.137f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                venus_atmosphere.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(1.0f, 0.7422f, 0.2578f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                saturn_shadow.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) * .28f));
                saturn_ring.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) *.5f));
                uranus_ring.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.8823f, 0.9686f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) * .4f));

                // Every satellite shape receives the same unscaled curve value.
                for (int i=0;i< satelite_shape.Length; i++)
                {
                    satelite_shape[i].GetComponent<MeshRenderer>().material.SetFloat("_AlphaGain", galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime));
                }

                // The fade-in ends on the first frame that progress reaches 1, and the children
                // stay visible.
                if (galaxy_env_playedTime >= 1.0f)
                {
                    galaxy_env_animator_change = false;
                }
            }
            else
            {
                // The fade-out runs the same curve backwards from the current progress, so
                // reversing mid-fade continues from where it stopped.
                galaxy_env_playedTime = galaxy_env_playedTime - (Time.deltaTime * 0.5f);

                gameObject.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                Moon_basci_objectAR.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(0.0f, 0.0f, 0.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                Moon_basci_objectAR.GetComponent<MeshRenderer>().material.SetFloat("_EdgeExp", galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) * .3f);
                Moon_basci_objectAR.GetComponent<MeshRenderer>().material.SetFloat("_shadowAdd", galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) * .85f );
                sun.GetComponent<MeshRenderer>().material.SetFloat("_AlphaGain", galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime));
                sun_ray.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                earth_cloud.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                earth_atmosphere.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(0.067f, 0.137f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                venus_atmosphere.GetComponent<MeshRenderer>().material.SetColor("_MainColor", new Color(1.0f, 0.7422f, 0.2578f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime)));
                saturn_shadow.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) * .28f));
                saturn_ring.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) * .5f));
                uranus_ring.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.8823f, 0.9686f, 1.0f, galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime) * .4f));

                for (int i = 0; i < satelite_shape.Length; i++)
                {
                    satelite_shape[i].GetComponent<MeshRenderer>().material.SetFloat("_AlphaGain", galaxy_env_animatorCurve.Evaluate(galaxy_env_playedTime));
                }

                // Only a completed fade-out hides the children again.
                if (galaxy_env_playedTime <= 0f)
                {
                    galaxy_env_animator_change = false;
                    this.transform.GetChild(0).gameObject.SetActive(false);
                    this.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Starts or reverses the fade toward visible while keeping progress, so a call during a
    /// fade-out turns it around midway.
    /// </summary>
    public void galaxy_env_animator_trackfound()
    {
        galaxy_env_animator_change = true;
        galaxy_env_animator_trackState = (int)ARManager.TrackState.InView;
    }

    /// <summary>
    /// Starts the fade toward hidden from the current progress.
    /// </summary>
    public void galaxy_env_animator_tracklost()
    {
        galaxy_env_animator_change = true;
        galaxy_env_animator_trackState = (int)ARManager.TrackState.InLoss;
    }
}
