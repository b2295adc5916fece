/*
 * Lays out toolbar items in one row across the toolbar's width and sizes the background by style.
 * SetItems hands the previous items back to ToolbarItemFactory and puts the new ones under
 * container. It then sets the container's HorizontalLayoutGroup spacing so the gaps share whatever
 * width the items leave. Update polls style each frame and resizes the background only when style
 * has changed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Toolbar3 : MonoBehaviour
{

	public enum Style
	{
		None = -1,
		Text,
		NoText,
	}

	public GameObject background;
	public GameObject container;

	public float NoTextStyleHeight = 160;
	public float TextStyleHeight = 233;

	public Style style = Style.NoText;
	/// <summary>
	/// None differs from both real styles, so the first Update applies the starting height.
	/// </summary>
	Style lastStyle = Style.None;

	List<ToolbarItemBase> itemList = new List<ToolbarItemBase>();

	float bgHeight
	{
		get
		{
			float height = 0;
			// Style.None matches neither case and gives height 0.
			switch (style)
			{
				case Style.NoText:
					height = NoTextStyleHeight;
					break;
				case Style.Text:
					height = TextStyleHeight;
					break;
			}

			return height;
		}
	}

	float width
	{
		get
		{
			float width = gameObject.GetComponent<RectTransform>().rect.width;
			HorizontalLayoutGroup group = background.GetComponent<HorizontalLayoutGroup>();
			int left = group.padding.left;
			int right = group.padding.right;
			// Example: a rect width of 1080 with background padding of 40 and 40 gives 1000.
			return width - (left + right);
		}
	}

	void onStyleChange()
	{
		RectTransform rec = background.GetComponent<RectTransform>();
		// Only the height is set; a width delta of 0 leaves the width to the anchors.
		rec.sizeDelta = new Vector2(0, bgHeight);
	}

	void listenStyle()
	{
		if (style != lastStyle)
		{
			onStyleChange();
			lastStyle = style;
		}
	}

	public void ClearItem()
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			var item = itemList[i];
			// Items are hidden here because Put only reparents them.
			item.gameObject.SetActive(false);
			ToolbarItemFactory.Put(item);
		}
		itemList.Clear();
	}

	public void SetItems(ToolbarItemBase[] items)
	{
		ClearItem();

		int num = items.Length;

		//计算总共占的空间
		float allWidth = 0;

		for (int i = 0; i < num; i++)
		{
			ToolbarItemBase item = items[i];

			float itemWidth = item.Width();
			item.transform.SetParent(this.container.transform);
			item.transform.localScale = Vector3.one;
			item.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			item.gameObject.SetActive(true);
			
			itemList.Add(item);

			allWidth += itemWidth;
		}


		// Example: width 1000 and three items of 200 each leave 400, split over 2 gaps of 200.
		// With zero or one item the spacing is 0. If the items are wider than the space, the
		// spacing goes negative and they overlap.
		float sideWidth = width - allWidth;
		float singleSpace = num <= 1 ? 0 : sideWidth / (num - 1);

		HorizontalLayoutGroup group = container.GetComponent<HorizontalLayoutGroup>();
		group.spacing = singleSpace;
	}

	void Awake()
	{

	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		listenStyle();
	}


}
