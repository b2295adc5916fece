using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cell with a title Text whose UpdateData override is empty.
/// </summary>
public class NewCell : BaseCell
{
    public Text title;

    public override void UpdateData(SelectTargetData d)
    {
    }
}
