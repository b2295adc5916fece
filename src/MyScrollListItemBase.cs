/*
 * Forwards an EasyTouch tap on this item to tapEvent subscribers, passing the item's index.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class MyScrollListItemBase : MonoBehaviour
{
    public delegate void OnTapEvent(int index);
    public event OnTapEvent tapEvent;

    public int index;


    public void OnTap(Gesture gesture)
    {
        if (tapEvent != null)
        {
            tapEvent(index);
        }
    }
}
