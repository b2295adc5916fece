namespace Matrix.Api
{
    /// <summary>
    /// Marks the paging options of an API search.
    /// </summary>
    public interface ISearchOptions
    {
    }
}
