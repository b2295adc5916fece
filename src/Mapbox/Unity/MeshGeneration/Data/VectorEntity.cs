/*
 * Groups a generated GameObject with its mesh, filter, renderer, transform and source vector
 * feature.
 */
namespace Mapbox.Unity.MeshGeneration.Data
{
	using UnityEngine;

	public class VectorEntity
	{
		public GameObject GameObject;
		public MeshFilter MeshFilter;
		public Mesh Mesh;
		public MeshRenderer MeshRenderer;
		public VectorFeatureUnity Feature;
		public Transform Transform;
	}
}
