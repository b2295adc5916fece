namespace DordeZo
{
    /// <summary>
    /// Release channel of an app package; its number goes into the update URL.
    /// </summary>
    public enum PackageType
    {
        Public
    }
}
