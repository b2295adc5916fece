/*
 * Cycles through a fixed sequence of location types, one step per call to OnButtonClick, showing
 * the current type's localized name and raising OnSwitch with the new type. The label comes from
 * TextService.TxtById through a text id per type in TypeTextDict, so every entry in sequence needs
 * a key there or refreshText throws. Pointer down and up only swap the label colour and play the
 * "enter" and "exit" animator states. OnButtonClick is not registered on btn in this code.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class LocationTypeButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{

	public delegate void LocationTypeSwitchDelegate(LocationManager.LocationType lt);
	public event LocationTypeSwitchDelegate OnSwitch;

	public Button btn;
	public Text txtLocationType;
	public Color colorUp;
	public Color colorDown;
	/// <summary>
	/// Index into sequence. Reset sets it back to 0, the first entry.
	/// </summary>
	public int currentLocationTypeIndex = 0;
	public LocationManager.LocationType[] sequence = new LocationManager.LocationType[] { 	LocationManager.LocationType.Terrain,
																							LocationManager.LocationType.Spacecraft,
																							LocationManager.LocationType.Animation,
																							LocationManager.LocationType.Model };

	public Animator anim;

	Dictionary <LocationManager.LocationType, int>TypeTextDict = new Dictionary<LocationManager.LocationType, int> { {LocationManager.LocationType.Terrain,173}, {LocationManager.LocationType.Spacecraft,174}, {LocationManager.LocationType.Animation,175}, {LocationManager.LocationType.Model,176} };
	
	void Awake () {
	
	}

	void OnEnable()
	{
		refreshText();
	}

	void refreshText()
	{
		// Throws if currentLocationTypeIndex is set outside sequence, for example in the
		// inspector.
		LocationManager.LocationType lt = sequence[currentLocationTypeIndex];
		txtLocationType.text = "" + TextService.TxtById(TypeTextDict[lt]);
	}

	public void OnButtonClick()
	{
		//进位
		currentLocationTypeIndex++;
		// Wraps around: with four entries, index 3 steps to 4 and goes back to 0, so the first
		// type follows the last.
		if (currentLocationTypeIndex >= sequence.Length)
		{
			currentLocationTypeIndex = 0;
		}

		// The label is updated before subscribers are told, so handlers already see the new text.
		refreshText();

		if (OnSwitch != null)
		{
			OnSwitch(sequence[currentLocationTypeIndex]);
		}
	}

	//-----------------------------
	public void OnPointerDown (PointerEventData eventData)
	{
		txtLocationType.color = colorDown;
		anim.Play("enter");
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		txtLocationType.color = colorUp;
		anim.Play("exit");
	}

	/// <summary>
	/// Unlike OnButtonClick, Reset does not raise OnSwitch.
	/// </summary>
	public void Reset()
	{
		currentLocationTypeIndex = 0;
		refreshText();
	}

}
