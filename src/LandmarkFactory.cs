/*
 * Recycles Landmark instances through a queue. Take reuses a pooled one or instantiates the
 * prefab, then names, parents, positions and scales it from the given data. Put parents it back
 * under a persistent pool object and queues it again. The pool object is created on the first read
 * of Instance, which relies on Awake having stored the component first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandmarkFactory : MonoBehaviour {
	static LandmarkFactory _staticThis;

	static LandmarkFactory _instance;
	public static LandmarkFactory Instance {
		get {
			if (_instance == null) {
				_instance = _staticThis;
				// Created once; DontDestroyOnLoad keeps pooled landmarks alive across scene loads.
				_instance._poolContinar = new GameObject ("LandmarkPool");
				DontDestroyOnLoad (_instance._poolContinar);
			}
			return _instance;
		}
	}

	void Awake() {
		_staticThis = this;
	}


	Queue<Landmark> _pool = new Queue<Landmark>();
	GameObject _poolContinar;
	public Landmark prefab;

	Landmark newLandmark() {
		return Instantiate (prefab);
	}

	public Landmark Take(Landmark.Data data) {
		Landmark landmark = (_pool.Count == 0) ? newLandmark () : _pool.Dequeue ();
		landmark.gameObject.name = "Landmark-" + data.Name;
		landmark.transform.SetParent (data.Parent);
		landmark.transform.localPosition = data.LocalPosition;
		landmark.transform.localScale = Vector3.one * 0.02f;

		landmark.GetComponent<UnityEngine.UI.Image> ().material.renderQueue = 3011;
		return landmark;
	}

	public void Put(Landmark landmark) {
		landmark.transform.SetParent (_poolContinar.transform);
		_pool.Enqueue (landmark);
	}
}
