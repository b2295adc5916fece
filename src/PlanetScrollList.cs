using UnityEngine;
using UnityEngine.UI;
using DordeZo.Services;

/// <summary>
/// Builds labeled list entries by instantiating a template under the content, parenting the given
/// object inside it and handing the entry to the content. count tracks pushes and returns each
/// entry's index.
/// </summary>
public class PlanetScrollList : MonoBehaviour
{
    public GameObject templete;
    public ScrollListContent1 content;

    public float IconAnchorY = 29;

    private int count;

    public int Count
    {
        get { return count; }
    }

    private void initTransform(GameObject obj)
    {
        RectTransform rt = obj.GetComponent<RectTransform>();
        // Places the inner object IconAnchorY above the label holder at unit scale.
        rt.anchoredPosition = new Vector2(0, IconAnchorY);
        rt.localScale = new Vector3(1, 1, 1);
    }

    private void addItem(GameObject obj, string labName)
    {
        GameObject labObj = GameObject.Instantiate(templete, content.transform);
        Text labName_template = labObj.GetComponentInChildren<Text>();
        labName_template.text = labName == null ? string.Empty : labName;
        // 原图用的黑体太大，mac版本无法打开
        labName_template.font = FontService.Default.GetFont("Montserrat", "Bold");

        // worldPositionStays false keeps the object's local layout relative to its new parent.
        obj.transform.SetParent(labObj.transform, false);

        initTransform(obj);

        labObj.SetActive(true);

        content.PushElement(labObj);
    }

    public int PushItem(GameObject obj, string labName)
    {
        addItem(obj, labName);
        // Post-increment returns the index before counting, so the first push returns 0.
        return count++;
    }

    public void RemoveAllItem()
    {
        content.ClearElements();
        count = 0;
    }

    public void CallSelect(int index)
    {
        content.CallSelect(index);
    }
}
