/// <summary>
/// What showing a page does to the others: HideOther hides the other normal pages (a normal
/// page only); DoNothing leaves them as they are.
/// </summary>
public enum UIMode
{
    DoNothing,
    HideOther,
}
