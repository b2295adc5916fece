/*
 * A feature type: key, name, and an I18N map from string keys to string values.
 */
using System.Collections.Generic;

namespace DordeZo.Model.Location
{
	public class FeatureType
	{
        public FeatureType() { }

		public string Key { get; set; }

		public string Name { get; set; }

        public Dictionary<string, string> I18N { get; set; }
	}
}
