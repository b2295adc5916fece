/*
 * Basic location record. Position is a Unity vector kept out of JSON, so it is zero after
 * deserialization until code sets it. LocationEdit adds the planet key.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace DordeZo.Model
{
    public class LocationBase
    {
        public LocationBase() { }

		public string Id { get; set; }

		public float Latitude { get; set; }

		public float Longitude { get; set; }

		public string Thumbnail { get; set; }

		public float Diameter { get; set; }

		public string FeatureType { get; set; }

        [JsonIgnore]
        public Vector3 Position { get; set; }

        public int Level { get; set; }

        public DateTime CreateTime { get; set; } 
    }

    public class LocationEdit : LocationBase
    {
        public LocationEdit() { }

        public string PlanetKey { get; set; }
    }
}
