/*
 * A planet record with its key, thumbnail, serial number, info view URL and a list of PlanetInfo
 * entries.
 */
using System.Collections.Generic;

namespace DordeZo.Model
{
    public class Planet
    {
        public Planet() { }

        public string Id { get; set; }

        public string Key { get; set; }

        public string Thumbnail { get; set; }

        public List<PlanetInfo> Infos { get; set; }

        public string InfoViewUrl { get; set; }

        public string SerialNumber { get; set; }
    }
}
