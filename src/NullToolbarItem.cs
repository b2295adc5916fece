/*
 * Prefab-less toolbar item whose width is fixed at 50.
 */
using UnityEngine;

public class NullToolbarItem : ToolbarItemBase
{
    public override float Width()
    {
        return 50;
    }
}
