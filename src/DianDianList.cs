/*
 * Keeps a row of DianDian indicators sized to a requested count and marks at most one of them as
 * selected. Indicators that are removed are deactivated and kept in a pool. Later growth takes
 * them back from the pool before any new ones are instantiated under this transform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.Linq;

public class DianDianList : MonoBehaviour
{
    public DianDian prefab;

    List<DianDian> diandians = new List<DianDian>();
    /// <summary>
    /// Inactive indicators waiting to be reused; takeDiandians draws from its front and
    /// putDiandians appends to its end.
    /// </summary>
    List<DianDian> diandianPool = new List<DianDian>();

    public int Count
    {
        get { return diandians.Count; }
    }

    /// <summary>
    /// Creates a prefab copy under this transform with its local position, rotation and scale
    /// reset.
    /// </summary>
    DianDian makeNewDiandian()
    {
        var obj = Instantiate(prefab);
        obj.transform.SetParent(transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        return obj;
    }

    /// <summary>
    /// Takes from the pool first and builds only the shortfall, then activates every returned item.
    /// For example, with 2 pooled and count 5, both pooled items are taken, the pool is cleared and
    /// 3 new ones are made.
    /// </summary>
    DianDian[] takeDiandians(int count)
    {
        DianDian[] arr;
        if (count <= diandianPool.Count)
        {
            arr = diandianPool.Take(count).ToArray();
            diandianPool.RemoveRange(0, count);
        }
        else
        {
            var restArr = diandianPool.Take(count).ToList();
            diandianPool.Clear();
            count -= restArr.Count;

            while (count != 0)
            {
                restArr.Add(makeNewDiandian());
                count--;
            }
            arr = restArr.ToArray();
        }

        foreach (var item in arr)
        {
            item.gameObject.SetActive(true);
        }

        return arr;
    }

    void putDiandians(DianDian[] dianArr)
    {
        foreach (var item in dianArr)
        {
            item.gameObject.SetActive(false);
        }

        diandianPool.AddRange(dianArr);
    }

    void reset()
    {
        foreach (var d in diandians)
        {
            d.Select = false;
        }
    }

    /// <summary>
    /// Removes from the front of the list when shrinking. For example, going from 5 to 3 pools the
    /// first 2. A negative count makes RemoveRange throw.
    /// </summary>
    public void SetCount(int count)
    {
        if (count < diandians.Count)
        {
            int needRemove = diandians.Count - count;

            var arr = diandians.Take(needRemove).ToArray();
            diandians.RemoveRange(0, needRemove);

            putDiandians(arr);
        }
        else if (count > diandians.Count)
        {
            int needAdd = count - diandians.Count;

            var arr = takeDiandians(needAdd);
            diandians.AddRange(arr);
        }
    }

    /// <summary>
    /// Clears every selection first, so an index at or past Count leaves none selected; a negative
    /// index throws.
    /// </summary>
    public void SetSelect(int index)
    {
        reset();

        if (index >= Count)
        {
            return;
        }

        diandians[index].Select = true;
    }
}
