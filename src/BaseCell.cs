/*
 * Abstract base for list cells; UpdateData is an empty virtual hook.
 */
using UnityEngine;

public abstract class BaseCell: MonoBehaviour
{
    public virtual void UpdateData(SelectTargetData d)
    {

    }
}
