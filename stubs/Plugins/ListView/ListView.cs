// Stand-in for Unity Labs' ListView Framework (namespace ListView): the controller that makes one item per
// data entry from the template of that name, lays them in a row along its local x from scrollOffset,
// and the scroller base class whose StartScrolling/Scroll/StopScrolling move scrollOffset by the drag's
// world x. Item spacing is the view-set itemWidth (the plug-in measures it from the template's bounds).
using System;
using UnityEngine;

namespace ListView
{
    [Serializable]
    public class ListViewItemData
    {
        public string template;
        public MonoBehaviour item;
    }

    [Serializable]
    public class ListViewItemInspectorData : ListViewItemData
    {
    }

    public class ListViewItem : MonoBehaviour
    {
    }

    public class ListViewController : MonoBehaviour
    {
        public ListViewItemInspectorData[] data = new ListViewItemInspectorData[0];
        public GameObject[] templates = new GameObject[0];
        public float scrollOffset;
        public float itemWidth = 1f;

        protected virtual void Update()
        {
            if (data == null)
            {
                return;
            }
            for (int i = 0; i < data.Length; i++)
            {
                var d = data[i];
                if (d == null)
                {
                    continue;
                }
                if (d.item == null)
                {
                    var template = Array.Find(templates ?? new GameObject[0], t => t != null && t.name == d.template);
                    if (template == null)
                    {
                        continue;
                    }
                    var go = Instantiate(template);
                    go.transform.SetParent(transform, false);
                    go.SetActive(true);
                    d.item = go.GetComponent<ListViewItem>();
                    if (d.item == null)
                    {
                        continue;
                    }
                }
                d.item.transform.localPosition = new Vector3(scrollOffset + i * itemWidth, 0f, 0f);
            }
        }
    }

    public abstract class ListViewScroller : MonoBehaviour
    {
        public ListViewController listView;
        protected bool m_Scrolling;
        protected Vector3 m_StartPosition;
        protected float m_StartOffset;

        protected virtual void Update()
        {
            HandleInput();
        }

        protected abstract void HandleInput();

        protected virtual void StartScrolling(Vector3 start)
        {
            if (m_Scrolling)
            {
                return;
            }
            m_Scrolling = true;
            m_StartPosition = start;
            m_StartOffset = listView.scrollOffset;
        }

        protected virtual void Scroll(Vector3 position)
        {
            if (m_Scrolling)
            {
                float scale = listView.transform.lossyScale.x;
                listView.scrollOffset = m_StartOffset + (position.x - m_StartPosition.x) / (scale == 0f ? 1f : scale);
            }
        }

        protected virtual void StopScrolling()
        {
            m_Scrolling = false;
        }
    }
}
