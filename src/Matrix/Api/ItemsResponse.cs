/*
 * An ApiResponse carrying a list of items as a property.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Matrix.Api
{
    public class ItemsResponse<T> : ApiResponse
    {
        public List<T> Items { get; set; }
    }
}
