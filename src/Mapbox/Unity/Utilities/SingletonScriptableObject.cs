/*
 * Gives each ScriptableObject subclass T a lazily found shared instance, taken as the first loaded
 * T from Resources.FindObjectsOfTypeAll and cached statically.
 */
namespace Mapbox.Unity.Utilities
{
	using UnityEngine;
	using System.Linq;

	public abstract class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
	{
		protected SingletonScriptableObject()
		{
		}

		private static T _instance;

		public static T Instance
		{
			get
			{
				// Unity's bool check also treats a destroyed object as missing, so the search runs
				// again. If no T is loaded, null is returned.
				if (!_instance)
				{
					_instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();
				}

				return _instance;
			}
		}
	}
}
