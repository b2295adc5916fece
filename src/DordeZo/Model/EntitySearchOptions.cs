/*
 * Entity search filters: planet, device id, query text and serial number on top of SearchOption
 * paging.
 */
using Matrix.Api;

namespace DordeZo.Model
{
    public class EntitySearchOptions : SearchOption
    {
        public string Planet { get; set; }

        public string DeviceId { get; set; }
                
        public string Query { get; set; }

        public string SerialNumber { get; set; }
    }
}
