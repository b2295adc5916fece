/*
 * One button in a row's swipe-out panel. SetData shows a localized name by passing nameId to QText
 * as an id string and tints the background, and onTap forwards the gesture to whatever handler the
 * owning cell assigned. SwipeCellData bundles the items with a callback that receives the tapped
 * item's index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System;
using HedgehogTeam.EasyTouch;

namespace Quantum
{
    public class SwipeCellItem : MonoBehaviour
    {
        public QText label;
        public Image background;

        public Action<Gesture> onTapAction;

        public void SetData(SwipeCellItemData data)
        {
            label.i18nText = data.nameId.ToString();
            background.color = data.color;
        }

        public void onTap(Gesture gesture)
        {
            if (onTapAction != null)
            {
                onTapAction(gesture);
            }
        }
    }

    public class SwipeCellItemData
    {
        public string name;
        public int nameId;
        public Color color;
    }

    public class SwipeCellData
    {
        public Action<int> onTapItem;
        public SwipeCellItemData[] items;
    }
}
