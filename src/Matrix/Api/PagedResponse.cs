/*
 * Adds Total, Start and Limit paging fields to an items response.
 */
namespace Matrix.Api
{
    public class PagedResponse<T> : ItemsResponse<T>
    {
        public int Total;
        public int Start;
        public int Limit;
    }
}
