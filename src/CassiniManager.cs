/*
 * Animates a Saturn scene in which the Cassini object slides between fixed positions while Saturn
 * and its ring meshes fade in or out. RollIn and RollOut only record the start and target
 * positions and alpha values and reset StartTime. Update then eases both the position and the
 * alpha over RollInDuration seconds. Setting StartRollIn or StartRollOut above zero, for example
 * from the inspector, triggers the matching call on the next Update.
 */
using UnityEngine;

public class CassiniManager : MonoBehaviour {
    public static CassiniManager Default;

    public Vector3 BackPosition = new Vector3(0f, 1000f, 0f);
    public Vector3 CenterPosition = new Vector3(0f, 0f, 0f);
    public Vector3 FarPosition = new Vector3(-200f, -1000f, 0f);

    /// <summary>
    /// Values above zero act as one-shot triggers; RollIn and RollOut set them back to 0.
    /// </summary>
    public int StartRollIn = 0;
    public int StartRollOut = 0;

    public GameObject Saturn;
    public GameObject SaturnC;
    public GameObject SaturnCBack;
    public GameObject Cassini;

    public GameObject CassiniRoot;

    public float RollInDuration = 2.0f;
    /// <summary>
    /// Starting far in the past makes RollInTimeLeft negative at launch, so no easing runs before
    /// the first RollIn or RollOut.
    /// </summary>
    private float StartTime = -100f;

    private Vector3 CurrentTargetPosition;
    private Vector3 StartPosition;
    private float CurrentTargetAlpha;
    private float StartAlpha;

    private float RollInTimeLeft;

    void Start()
    {
        Default = this;
        DisableCassini();
    }

    /// <summary>
    /// Shows all four objects, makes Saturn and both ring meshes fully transparent, and places
    /// Cassini at BackPosition, the start point of RollIn. Both ring materials take their RGB from
    /// SaturnC's _MainColor.
    /// </summary>
    public void EnableCassini() {
        Saturn.SetActive(true);
        SaturnC.SetActive(true);
        SaturnCBack.SetActive(true);
        Cassini.SetActive(true);
        Cassini.transform.position = this.BackPosition;
        Color color = Saturn.GetComponent<MeshRenderer>().material.color;
        Saturn.GetComponent<MeshRenderer>().material.color = new Color(color.r, color.g, color.b, 0);

        color = SaturnC.GetComponent<MeshRenderer>().material.GetColor("_MainColor");
        SaturnC.GetComponent<MeshRenderer>().material.color = new Color(color.r, color.g, color.b, 0);

        SaturnCBack.GetComponent<MeshRenderer>().material.color = new Color(color.r, color.g, color.b, 0);
    }

    public void DisableCassini() {
        Saturn.SetActive(false);
        SaturnC.SetActive(false);
        SaturnCBack.SetActive(false);
        Cassini.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
        if (StartRollIn > 0) {
            RollIn();
        }
        if (StartRollOut > 0) {
            RollOut();
        }
        // Once the time left is negative, Update stops changing the objects, so they stay at their
        // final position and alpha.
        this.RollInTimeLeft = this.RollInDuration - (Time.time - this.StartTime);
        if (this.RollInTimeLeft < 0) {
            return;
        }
        float escapeRatio = 1 - this.RollInTimeLeft / this.RollInDuration;
        float PI = 3.1415927f;
        // Sine ease-out: at half the duration the ratio of 0.5 becomes sin(π/4), about 0.707, and
        // at the end it reaches 1.
        float temp = escapeRatio * PI / 2;
        escapeRatio = Mathf.Sin(temp);
        UpdateCassiniPosition(escapeRatio);
        UpdateSaturn(escapeRatio);
    }

    void UpdateCassiniPosition(float escapeRatio)
    {
        // Linear interpolation from StartPosition to CurrentTargetPosition, applied to Cassini's
        // local position.
        Vector3 newPosition = this.StartPosition + (this.CurrentTargetPosition - this.StartPosition) * escapeRatio;
        Cassini.transform.localPosition = newPosition;
    }

    void UpdateSaturn(float escapeRatio)
    {
        float alpha = this.StartAlpha + (this.CurrentTargetAlpha - this.StartAlpha) * escapeRatio;
        Color color = Saturn.GetComponent<MeshRenderer>().material.color;
        Saturn.GetComponent<MeshRenderer>().material.color = new Color(color.r, color.g, color.b, alpha);
        color = SaturnC.GetComponent<MeshRenderer>().material.GetColor("_MainColor");

        Material material = SaturnC.GetComponent<MeshRenderer>().material;
        // Ring alpha is 70% of Saturn's alpha, so at full fade-in the rings get 0.7.
        color = new Color(color.r, color.g, color.b, alpha * 0.7f);
        SaturnC.GetComponent<MeshRenderer>().material.SetColor("_MainColor", color);
        SaturnCBack.GetComponent<MeshRenderer>().material.SetColor("_MainColor", color);
    }

    public void RollIn() {
        StartRollIn = 0;
        this.CurrentTargetPosition = this.CenterPosition;
        this.StartPosition = this.BackPosition;
        this.CurrentTargetAlpha = 1.0f;
        // Starting from Saturn's current alpha lets a roll begin in the middle of a fade without a
        // jump in transparency.
        this.StartAlpha = Saturn.GetComponent<MeshRenderer>().material.color.a;
        StartTime = Time.time;
    }

    public void RollOut()
    {
        StartRollOut = 0;
        this.CurrentTargetPosition = this.FarPosition;
        this.StartPosition = this.CenterPosition;
        this.CurrentTargetAlpha = 0.0f;
        this.StartAlpha = Saturn.GetComponent<MeshRenderer>().material.color.a;
        StartTime = Time.time;
    }
    /// <summary>
    /// Moves the whole CassiniRoot in world space; the roll animation itself sets only Cassini's
    /// local position.
    /// </summary>
    public void MoveCassini(Vector3 position) {
        CassiniRoot.transform.position = position;
    }
}
