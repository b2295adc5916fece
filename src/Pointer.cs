/*
 * Lets the user drag a UI marker. A mouse press on the object starts a hold, and each frame during
 * the hold the marker follows the mouse, shifted 200 screen pixels upward. On release it reports
 * its own screen position through onNewPosition. Conversions go through the last camera named
 * "UICamera", found in Start.
 */
using UnityEngine;
using System.Linq;

public class Pointer : MonoBehaviour
{

	public delegate void OnNewPosition(Vector2 pos);

	bool isHold = false;
	Camera uiCamera;

	public OnNewPosition onNewPosition;

	// Use this for initialization
	void Start()
	{
		// Last throws if no camera has this name.
		uiCamera = Camera.allCameras.Last(c => c.name == "UICamera");
	}

	void OnMouseDown()
	{
		isHold = true;
	}

	void checkTouch()
	{
		if (Input.GetMouseButtonUp(0))
		{
			// A release that did not start on this object is ignored.
			if (!isHold) return;
			
			isHold = false;

			//上传新的位置
			if (onNewPosition != null)
			{
				// The reported position is the marker's, with the upward shift, not the raw cursor
				// position.
				onNewPosition(this.ScreenPosition());
			}
		}
	}

	void move()
	{
		if (isHold)
		{
			float offset = 50;

			//mFactor 放大了100倍, 所以需要增加影响
			offset = 200;

			Vector3 mPos = Input.mousePosition;
			// The shift is added in screen space before converting to world space.
			Vector3 wPos = uiCamera.ScreenToWorldPoint(new Vector2(mPos.x, mPos.y + offset));
			gameObject.transform.position = new Vector3(wPos.x, wPos.y);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Release is checked before moving, so on the release frame the marker stays where the
		// last held frame put it.
		checkTouch();
		move();
	}

	public Vector2 ScreenPosition()
	{
		Vector3 screenPos = uiCamera.WorldToScreenPoint(gameObject.transform.position);

		return new Vector2(screenPos.x, screenPos.y);
	}

}
