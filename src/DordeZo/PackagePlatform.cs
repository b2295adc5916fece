namespace DordeZo
{
    /// <summary>
    /// Platform of an app package; its number goes into the update URL.
    /// </summary>
    public enum PackagePlatform
    {
        Android
    }
}
