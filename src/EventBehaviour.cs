/*
 * Relays Unity's per-frame Update to OnUpdate subscribers, doing nothing when none exist.
 */
using UnityEngine;

public class EventBehaviour : MonoBehaviour
{

    public delegate void OnUpdateDelegate();

    public event OnUpdateDelegate OnUpdate;


    private void Update()
    {
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }
}
