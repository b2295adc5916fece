/*
 * Start and Limit paging values shared by the search option classes.
 */
namespace Matrix.Api
{
    public class SearchOption : ISearchOptions
    {
        public int Start { get; set; }

        public int Limit { get; set; }
    }
}
