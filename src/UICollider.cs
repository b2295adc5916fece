/// <summary>
/// How a page blocks touches to what lies under it; Normal leaves that to the page's own view.
/// </summary>
public enum UICollider
{
    Normal,
}
