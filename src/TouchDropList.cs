/*
 * Implements a drop list of item types. Its first entry sits on this object as the current choice,
 * and the rest sit under Content. A quick tap moves the current choice to the next type in Items.
 * Holding for 0.3 seconds slides Content into view and enables hover highlighting; releasing then
 * selects the EventSystem's selected entry, if there is one, and slides Content back. Selecting
 * reorders options so the chosen entry comes first, repositions and recolors every entry, and
 * raises OnSelect. Update moves Content each frame while a slide runs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchDropList : MonoBehaviour
{

    [Header("Item Sprite")]
    public Sprite ReleaseImage;
    public Sprite TouchOnImage;
    public Sprite TouchOffImage;

    [Header("Item Text")]
    public Color ReleaseColor;
    public Color TouchOnColor;
    public Color TouchOffColor;

    [Header("Item Templete")]
    public TouchDropListItem ItemTemplete;

    [Header("Drop List")]
    public ItemType[] Items;

    public float Spaceing = 143;
    public RectTransform Content;
    public float ContentTopY = 400;
    public float AnimationTime = 0.15f;

    /// <summary>
    /// Each type's title key, written as text into the item's i18nText.
    /// </summary>
    private Dictionary<ItemType, int> TitleDict = new Dictionary<ItemType, int> {
        {ItemType.TERRAIN,173},
        {ItemType.SPACECRAFT,174},
        {ItemType.ANIMATION,175},
        {ItemType.MODEL,176},
        { ItemType.GAME, 228 },
    };

    /// <summary>
    /// The current order of the created items; entry 0 is the visible current choice.
    /// </summary>
    private List<TouchDropListItem> options = new List<TouchDropListItem>();
    private bool isShown = false;
    private bool onAnim = false;
    private float fromY;
    private float toY;
    private float currAnimT;
    private float ContentHeight { get; set; }

    private bool showListTag = false;
    private Tween showListEvent;

    public enum ItemType
    {
        TERRAIN,
        SPACECRAFT,
        ANIMATION,
        MODEL,
        GAME
    }

    public event TouchDropListItem.ItemTouchEventDelegate OnSelect;

    /// <summary>
    /// The Items index that the next quick tap selects. Entry 0 starts as current, so starting at 1
    /// makes the first tap move on to the second type.
    /// </summary>
    private int selectIndex = 1;

    private TouchDropListItem newItem(ItemType type)
    {
        TouchDropListItem item = Instantiate<TouchDropListItem>(ItemTemplete);
        item.CellType = type;
        item.Title.i18nText = TitleDict[type].ToString();
        item.OnEnter += Item_OnEnter;
        item.OnExit += Item_OnExit;
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>
    /// Puts options back into Items order and lays them out again, which makes Items[0] current.
    /// </summary>
    public void Reset()
    {
        List<TouchDropListItem> ordered = new List<TouchDropListItem>();
        for (int i = 0; i < Items.Length; i++)
        {
            TouchDropListItem find = options.Find(o => o.CellType == Items[i]);
            ordered.Add(find);
        }
        options = ordered;

        relist();
    }

    /// <summary>
    /// Falls back to 0 when the type is not in Items.
    /// </summary>
    private int itemIndex(TouchDropListItem item)
    {
        int ret = 0;
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i] == item.CellType)
            {
                ret = i;
                break;
            }
        }
        return ret;
    }

    private void pickTop(TouchDropListItem item)
    {
        int index = options.IndexOf(item);
        // Rotates the list so the item comes first while keeping the cyclic order: from A,B,C,D,
        // picking C gives C,D,A,B.
        List<TouchDropListItem> temp = options.GetRange(0, index);
        options.RemoveRange(0, index);
        options.AddRange(temp);
    }
    private void relist()
    {
        for (int i = 0; i < options.Count; i++)
        {
            TouchDropListItem itemToChange = options[i];
            // Entry 0 stays on this object with the released look; the rest go under Content with
            // the untouched look.
            Transform parent = (i == 0) ? this.transform : Content;
            itemToChange.transform.SetParent(parent, false);

            Sprite image = (i == 0) ? ReleaseImage : TouchOffImage;
            itemToChange.SetSprite(image);
            Color color = (i == 0) ? ReleaseColor : TouchOffColor;
            itemToChange.Title.color = color;
            RectTransform itemTransform = itemToChange.GetComponent<RectTransform>();
            itemTransform.anchoredPosition = calcAnchorPosition(i);
        }
    }

    private void Item_OnSelect(TouchDropListItem item)
    {
        pickTop(item);
        relist();
        if (OnSelect != null)
        {
            OnSelect(item);
        }
    }
    private void Item_OnEnter(TouchDropListItem item)
    {
        if (!isShown)
        {
            return;
        }
        item.SetSprite(TouchOnImage);
        item.Title.color = TouchOnColor;
    }
    private void Item_OnExit(TouchDropListItem item)
    {
        if (!isShown)
        {
            return;
        }
        item.SetSprite(TouchOffImage);
        item.Title.color = TouchOffColor;
    }
    private Vector2 calcAnchorPosition(int index)
    {
        int margin = 1;
        // Entries 0 and 1 both sit at the origin of their own parents, and later entries step down
        // by Spaceing. With 143, entry 3 sits at -286.
        if (index == 0 || index == 1)
        {
            return new Vector2(0, 0);
        }
        return new Vector2(0, ((index - margin) * -Spaceing));
    }

    void Awake()
    {
        generateOptions();
    }

    private void generateOptions()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            TouchDropListItem item = newItem(Items[i]);
            options.Add(item);
        }
        relist();
    }

    // Update is called once per frame
    void Update()
    {
        updateAnim();
    }

    private void updateAnim()
    {
        if (!onAnim)
        {
            return;
        }
        // Progress runs from 0 to 1, and on reaching 1 the final position is still applied before
        // the animation stops. Time is added after the move, so the first frame shows the start
        // position.
        float rate = currAnimT / AnimationTime;
        if (rate >= 1.0f)
        {
            rate = 1.0f;
            onAnim = false;
        }

        float moveDist = Mathf.SmoothStep(fromY, toY, rate);
        Content.anchoredPosition = new Vector2(0, moveDist);

        currAnimT += Time.deltaTime;
    }
    /// <summary>
    /// Slides Content from ContentTopY down to 0 and marks the list as shown so hover highlighting
    /// works.
    /// </summary>
    private void showAnim()
    {
        onAnim = true;
        this.fromY = ContentTopY;
        this.toY = 0;
        currAnimT = 0;
        isShown = true;

    }

    private void hideAnim()
    {
        onAnim = true;
        this.fromY = 0;
        this.toY =ContentTopY;
        currAnimT = 0;
        isShown = false;
    }

    private void showColor()
    {
        options[0].SetSprite(TouchOnImage);
        options[0].Title.DOBlendableColor(TouchOnColor,0.1f);
    }

    private void hideColor()
    {
        options[0].SetSprite(ReleaseImage);
        options[0].Title.DOBlendableColor(ReleaseColor, 0.1f);
    }

    public void OnPointerDown(BaseEventData eventData)
    {
        showListTag = false;
        // If the pointer is still down after 0.3 seconds, the press counts as a hold and the list
        // opens.
        showListEvent = DOVirtual.DelayedCall(0.3f, () => {
            showListTag = true;
            showAnim();

        });
        showColor();

    }

    public void OnPointerUp(BaseEventData eventData)
    {
        GameObject obj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        if (!showListTag)
        {
            // A short press cancels the pending open and selects the next type in Items, wrapping
            // to the start after the last one.
            showListEvent.Kill();
            if (selectIndex >= Items.Length)
            {
                selectIndex = 0;
            }

            TouchDropListItem item = options.Find(i=>i.CellType == Items[selectIndex]);
            Item_OnSelect(item);
            selectIndex++;
        }
        else
        {
            if (obj != null)
            {
                TouchDropListItem item = obj.GetComponent<TouchDropListItem>();
                Item_OnSelect(item);
                // The next quick tap continues from the type after the one picked here.
                selectIndex = itemIndex(item) + 1;
            }

            hideAnim();
        }
        hideColor();
    }
}
