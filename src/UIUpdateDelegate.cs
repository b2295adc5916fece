using UnityEngine;

/// <summary>
/// Exposes this object's Update as an event for code outside MonoBehaviours.
/// </summary>
public class UIUpdateDelegate : MonoBehaviour
{
	public delegate void BehaviourEventDelegate();
	public event BehaviourEventDelegate OnUpdate;

	// Update is called once per frame
	void Update ()
	{
		if (OnUpdate != null)
		{
			OnUpdate();
		}
	}
}
