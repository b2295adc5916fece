/*
 * Base for toolbar items. init instantiates a loaded prefab as a child of this object and keeps it
 * as component. Width reports that instance's rect width, and callClick passes a parameter to the
 * one callback set by SetClickEvent.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public abstract class ToolbarItemBase : MonoBehaviour{

	protected System.Action<object> ClickEvent;

	protected GameObject component;

	public virtual float Width()
	{
		// Needs init to have run, because component is unset before that.
		return component.GetComponent<RectTransform>().rect.width;
	}

	public ToolbarItemBase SetClickEvent(System.Action<object> callback)
	{
		// Replaces any earlier callback rather than adding to it. It returns this so calls can be
		// chained.
		ClickEvent = null;
		ClickEvent = callback;
		return this;
	}

	protected virtual void init(UnityEngine.Object obj)
	{
		GameObject item = Instantiate(obj) as GameObject;
		
		item.transform.SetParent(this.transform); 

		component = item;
	}

	protected virtual void callClick(object param)
	{
		if (ClickEvent != null)
		{
			ClickEvent(param);
		}
	}

	
}
