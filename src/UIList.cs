/*
 * Builds one prefab row per label and action pair. Assigning Items or calling Clear destroys the
 * existing children and instantiates fresh rows. The prefab must carry a UIListItem component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIList : MonoBehaviour
{
    public GameObject ListItemPrefab;

    List<KeyValuePair<string, Action>> mItems = new List<KeyValuePair<string, Action>>();

    public List<KeyValuePair<string, Action>> Items
    {
        get
        {
            return mItems;
        }
        set
        {
            mItems = value;
            UpdateItems();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void UpdateItems()
    {
        // Destroy takes effect at the end of the frame, so iterating by index over childCount
        // works, though the old rows still exist during this frame.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject gameObject = transform.GetChild(i).gameObject;
            Destroy(gameObject);
        }

        foreach (KeyValuePair<string, Action> item in mItems)
        {
            var listItemObject = GameObject.Instantiate(ListItemPrefab, Vector3.zero, new Quaternion(), transform);
            var listItemScript = listItemObject.GetComponent<UIListItem>();
            listItemScript.Label = item.Key;
            listItemScript.OnClick = item.Value;
        }

    }

    public void Clear()
    {
        // Clear empties the list in place, so a list assigned through Items is emptied for its
        // owner too.
        mItems.Clear();
        UpdateItems();
    }

}
