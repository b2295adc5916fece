namespace DordeZo.Model
{
    /// <summary>
    /// Kind of a product: a printed picture, a physical model, or anything else.
    /// </summary>
    public enum EProductType
    {
        Picture,
        Model,
        Other
    }
}
