/*
 * Holds the hash, url and meta strings returned for a stored file.
 */
using Newtonsoft.Json;

namespace DordeZo.Model
{
	class FileResponse
	{
        public FileResponse() { }

        public string hash { get; set; }

        public string url { get; set; }

        public string meta { get; set; }
	}
}
