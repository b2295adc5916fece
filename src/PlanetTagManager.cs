/*
 * Labels the satellites of the galaxy view every frame. The previous frame's tags are first
 * returned to a pool, then, only while the scan view is Showing and the galaxy track state is 1,
 * each satellite inside the camera viewport gets a tag. The tag sits on the same viewport point at
 * a fixed depth near the far clip plane, faces along the camera ray and shows a name from the
 * PlanetTransform lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetTagManager : MonoBehaviour
{
	public static PlanetTagManager Default;

	public GameObject tagPrefab;

	private GameObject[] tags;
	private List<GameObject> tagPool = new List<GameObject>();

	private class SateliteInfo
	{
		public Vector3 pos;
		public string name;
	}

	private GameObject[] AllPlanets
	{
		get
		{
			var obj = PlanetManager.Default.galaxyenvGameObject;
			var p = obj.GetComponentInChildren<galaxy_env_paraset>();
			if (p == null)
			{
				return null;
			}
			return p.satelite_shape;
		}
	}

	private int CurrentPlanet
	{
		get
		{
			var id = ScanViewController.Default.ScanTarget;
			var d = ArDisplayObjectService.GetDataByKey(id);
			return d.transform_id;
		}
	}

	private void Awake()
	{
		Default = this;
	}

	/// <summary>
	/// Reuses the oldest pooled tag and creates one from tagPrefab only when the pool is empty.
	/// </summary>
	private GameObject takeTag()
	{
		if (tagPool.Count == 0)
		{
			return GameObject.Instantiate(this.tagPrefab);
		}
		var tag = tagPool[0];
		tagPool.RemoveAt(0);
		return tag;
	}

	private void putTag(GameObject tag)
	{
		// Parked at a distant fixed position rather than disabled.
		tag.transform.position = new Vector3(2000000, 2000000, 2000000);
		tagPool.Add(tag);
	}

	private void calcPos()
	{
		if (tags != null)
		{
			for (int i = 0; i < tags.Length; i++)
			{
				GameObject tag = tags[i];
				putTag(tag);
			}
			tags = null;
		}
		// Tags were already pooled above, so any exit below leaves none on screen.
		if (ScanViewController.Default.State != ScanViewController.ViewState.Showing)
		{
			return;
		}
		if (PlanetManager.Default.galaxyenvGameObject.GetComponent<galaxy_env_paraset>().galaxy_env_animator_trackState != 1)
		{
			return;
		}
		var satelites = AllPlanets;
		if (satelites == null || satelites.Length == 0)
		{
			return;
		}
		var cam = Camera.main;
		if (cam == null)
		{
			return;
		}
		var list = new List<SateliteInfo>();
		for (int i = 0; i < satelites.Length; i++)
		{
			var sate = satelites[i];
			var sateWorldPos = sate.transform.position;

			var dist = Vector3.Dot(cam.transform.forward, sateWorldPos);
			if (dist <= 0)
			{
				continue;
			}
			var w = cam.WorldToViewportPoint(sateWorldPos);
			// Skips satellites outside the 0..1 viewport range on either axis.
			if (w.x < 0 || w.x > 1 || w.y < 0 || w.y > 1)
			{
				continue;
			}
			var viewPosition = cam.ViewportToWorldPoint(new Vector3(w.x, w.y, cam.farClipPlane - 10000));

			// Satellite ids are indexed by the satellite array index, so both lists must be in the
			// same order.
			var sateliteIds = PlanetTransform.SateliteByPlanet(CurrentPlanet);
			var name = PlanetTransform.SateliteName(sateliteIds[i]);
			var info = new SateliteInfo()
			{
				pos = viewPosition,
				name = name,
			};
			list.Add(info);
		}
		// Sized to the visible satellites only, so it can be shorter than the satellite array.
		tags = new GameObject[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			var pos = list[i];
			var item = takeTag();
			item.transform.position = pos.pos;
			// Rotation faces along the ray from the camera, keeping the camera's up direction.
			Quaternion q = Quaternion.LookRotation(pos.pos - cam.transform.position, cam.transform.up);
			item.transform.rotation = q;
			item.GetComponent<PlanetTag>().SetName(pos.name);
			tags[i] = item;
		}
	}

	private void Update()
	{
		calcPos();
	}
}
