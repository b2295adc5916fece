/*
 * A marker PropertyAttribute with no data, applied to serialized fields.
 */
namespace Mapbox.Unity.Utilities
{
	using UnityEngine;

	public class StyleSearchAttribute : PropertyAttribute
	{
		public StyleSearchAttribute()
		{			
		}
	}
}
