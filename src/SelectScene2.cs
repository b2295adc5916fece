/*
 * Shows one model at a time on MainStage. On Start every prefab is instantiated once, hidden and
 * stored by its name; EnterFast shows one copy with an optional material and ExitFast hides it.
 * Enter and Exit are a separate path that instantiates a fresh copy, slides it from EnterPoint to
 * MainStage, and slides the previous one to ExitPoint before destroying it. Update drives those
 * slides, and current is the handle both paths use.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectScene2 : MonoBehaviour
{
    public Transform MainStage;
    public Transform EnterPoint;
    public Transform ExitPoint;
    public Transform LightPos;

    public float EnterTimeMax = 0.2f;
    public float ExitTimeMax = 0.2f;

    public GameObject[] prefabs;

    private GameObject current;
    private float enterTime;
    private bool onEnter;
    private float exitTime;
    private bool onExit;
    private Vector3 exitStartPos;
    private GameObject exitObj;
    private System.Action<GameObject> exitCB;

    private Dictionary<string,GameObject> prefabDict = new Dictionary<string,GameObject>();

    /// <summary>
    /// First match by name wins; no match returns null, and Instantiate in Enter then throws.
    /// </summary>
    private GameObject templeteByName(string name)
    {
        for (int i = 0; i < prefabs.Length; ++i)
        {
            if(prefabs[i].name==name)
            {
                return prefabs[i];
            }
        }
        return null;
    }

    void Start()
    {
        generateAll();
    }

    void Update()
    {
        updateEnter();
        updateExit();
    }

    #region enter
    private void updateEnter()
    {
        if (!onEnter)
        {
            return;
        }
        // Time is added after use, so the first frame sits at EnterPoint; 0.2 s at 0.05 s frames
        // gives rates 0, 0.25, 0.5, 0.75 and 1. Both end points are read each frame.
        float rate = enterTime / EnterTimeMax;
        if (rate >= 1.0f)
        {
            rate = 1.0f;
            onEnter = false;
        }
        Vector3 pos = Vector3.Lerp(EnterPoint.position, MainStage.position, rate);
        current.transform.position = pos;
        enterTime += Time.deltaTime;
    }
    #endregion
    #region exit
    private void updateExit()
    {
        if (!onExit)
        {
            return;
        }
        // On the last frame do_exit runs the callback, which from Exit destroys the object; Unity
        // destroys at the end of the frame, so the position write below still reaches a live
        // object.
        float rate = exitTime / ExitTimeMax;
        if (rate >= 1.0f)
        {
            rate = 1.0f;
            do_exit();
        }
        Vector3 pos = Vector3.Lerp(exitStartPos, ExitPoint.position, rate);
        exitObj.transform.position = pos;
        exitTime += Time.deltaTime;
    }
    /// <summary>
    /// Clearing the flag first keeps updateExit from running the callback again.
    /// </summary>
    private void do_exit()
    {
        onExit = false;
        exitCB(exitObj);
    }
    #endregion
    #region internal
    private void callEnter()
    {
        current.transform.position = EnterPoint.position;
        enterTime = 0.0f;
        onEnter = true;
    }

    /// <summary>
    /// Tracks a single leaving object, so Exit finishes any running exit before calling this.
    /// </summary>
    private void callExit(GameObject obj, System.Action<GameObject> exitCallback)
    {
        exitObj = obj;
        exitCB = exitCallback;
        exitStartPos = obj.transform.position;
        exitTime = 0.0f;
        onExit = true;
    }

    private void cancelEnter()
    {
        onEnter = false;
    }
    #endregion

    #region Common
    [System.Obsolete("新的界面设计，不需要从外边飞进来了")]
    public void Enter(string prefabName,Material mat)
    {
        //需要把上一个换下去
        Exit();

        // When mat is given, the copy must have a Renderer.
        GameObject inst = Instantiate(templeteByName(prefabName), MainStage, false);
        inst.SetActive(false);
        if (mat != null)
        {
            Renderer r = inst.GetComponent<Renderer>();
            r.material = mat;
        }
        inst.SetActive(true);
        current = inst;
        callEnter();
    }

    [System.Obsolete("新的界面设计，不需要飞到外边去了")]
    public void Exit()
    {
        if (current == null)
        {
            return;
        }
        // A running exit is finished at once so its object is destroyed before exitObj is
        // replaced.
        if (onEnter)
        {
            cancelEnter();
        }
        if (onExit)
        {
            do_exit();
        }
        // The leaving copy is handed to the exit slide and current is cleared, so a following
        // Enter can set a new one while the old one leaves.
        GameObject myCur = current;
        callExit(myCur, (GameObject o) =>
        {
            Destroy(o);
            o = null;
        });
        current = null;
    }
    #endregion

    #region All

    /// <summary>
    /// Prefab names become keys, so two prefabs with the same name make Dictionary.Add throw.
    /// </summary>
    private void generateAll()
    {
        for (int i = 0; i < prefabs.Length; ++i)
        {
            GameObject obj = prefabs[i];
            GameObject inst = Instantiate(obj, MainStage, false);
            inst.SetActive(false);
            prefabDict.Add(obj.name, inst);
        }
    }

    /// <summary>
    /// Unknown names throw KeyNotFoundException, and choosing the current model returns before the
    /// material is touched. The previous current is not hidden here; ExitFast does that. When mat
    /// is given the copy needs a Renderer, and a PlanetPreview also gets LightPos's local position
    /// and the material.
    /// </summary>
    public void EnterFast(string prefabName, Material mat)
    {
        GameObject cur = prefabDict[prefabName];
        if (current == cur)
        {
            return;
        }
        if (mat != null)
        {
            Renderer r = cur.GetComponent<Renderer>();
            r.material = mat;
            PlanetPreview preview = cur.GetComponent<PlanetPreview>();
            if (preview != null)
            {
                preview.LightPos = LightPos.localPosition;
                preview.RefreshMaterial(mat);
            }

        }
        cur.SetActive(true);
        current = cur;
    }

    /// <summary>
    /// Only hides the copy; it stays in prefabDict for reuse.
    /// </summary>
    public void ExitFast()
    {
        if (current == null)
        {
            return;
        }
        current.SetActive(false);
        current = null;
    }


    #endregion
}
