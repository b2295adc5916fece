using UnityEngine;

/// <summary>
/// Colours of the strips above and below a page, returned by TTUIPage.FillColor.
/// </summary>
public struct FillStruct
{
    public Color top;
    public Color bottom;
}
