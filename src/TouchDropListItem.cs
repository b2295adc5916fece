/*
 * A drop-list cell that turns pointer events into item events. Entering raises OnEnter and makes
 * this the EventSystem's selected object. Leaving raises OnExit and clears the selection. A click
 * raises OnSelect. It also raises OnSelect when an EasyTouch touch ends while the pointer is
 * inside the cell. The isEnter flag records whether the pointer is inside.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchDropListItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public delegate void ItemTouchEventDelegate(TouchDropListItem item);
    public TouchDropList.ItemType CellType { get; set; }
    public QText Title;
    public event ItemTouchEventDelegate OnSelect;
    public event ItemTouchEventDelegate OnEnter;
    public event ItemTouchEventDelegate OnExit;

    public void SetSprite(Sprite img)
    {
        GetComponent<Image>().sprite = img;
    }

    /// <summary>
    /// Reads the current RectTransform height on each access, so it follows layout changes.
    /// </summary>
    public float Height
    {
        get { return GetComponent<RectTransform>().rect.height; }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isEnter = true;
        if (OnEnter != null)
        {
            OnEnter(this);
        }

        EventSystem.current.SetSelectedGameObject(gameObject, eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isEnter = false;
        if (OnExit != null)
        {
            OnExit(this);
        }

        EventSystem.current.SetSelectedGameObject(null, eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        if (OnSelect != null)
        {
            OnSelect(this);
        }
    }

    /// <summary>
    /// Subscribes to the static EasyTouch touch-up event, so every item receives every touch-up and
    /// filters for itself.
    /// </summary>
    private void Awake()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
    }

    /// <summary>
    /// Ignored unless the pointer is inside this item and the gesture's finger index is 0.
    /// </summary>
    private void EasyTouch_On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (!isEnter)
        {
            return;
        }

        if (gesture.fingerIndex != 0)
        {
            return;
        }

        if (OnSelect != null)
        {
            OnSelect(this);
        }
    }

    /// <summary>
    /// Set on pointer enter and cleared on pointer exit.
    /// </summary>
    private bool isEnter;

}
