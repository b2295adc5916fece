/*
 * On button click, sets Mapbox location collection to the serialized _booleanValue and then saves
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mapbox.Unity.Utilities
{
	[RequireComponent(typeof(Button))]
	public class TelemetryConfigurationButton : MonoBehaviour
	{
		[SerializeField]
		bool _booleanValue;

		void Awake()
		{
			// The listener is added once per component in Awake.
			GetComponent<Button>().onClick.AddListener(SetPlayerPref);           

		}

		void SetPlayerPref()
		{
			MapboxAccess.Instance.SetLocationCollectionState(_booleanValue);
			PlayerPrefs.Save();
		}
	}
}
