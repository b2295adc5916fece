/*
 * An ApiResponse carrying one item, stored in a public field.
 */
using Newtonsoft.Json;

namespace Matrix.Api
{
    public class ItemResponse<T> : ApiResponse
    {
        public T Item;
    }
}
