/*
 * Keeps one instance of selectScene alive and visible while this object is enabled. It shows the
 * UIProgress page while PlanetService reports loading and looks up icon prefabs by name. Each
 * frame it checks loading first and then raises OnUpdate.
 */
using UnityEngine;
using DordeZo;
using DordeZo.Services;
using Quantum;
using UnityEngine.UI;
using DG.Tweening;
using Mapbox.Unity.Utilities;
using Mapbox.Utils;
using DordeZo.Model;

/// <summary>
/// 首页周围
/// </summary>
public class SelectTarget2 : MonoBehaviour {	
	public GameObject[] icons;
	public GameObject selectScene;
	public GameObject SelectSceneInstance{get;private set;}
	
	void Start () {
	}

	/// <summary>
	/// 切换回首页时
	/// </summary>
	void OnEnable(){
		if(SelectSceneInstance == null){
			// Created only once, at (10000,10000,0), away from the origin. Later enables reuse it
			// and only reactivate it.
			SelectSceneInstance = Instantiate(selectScene,new Vector3(10000,10000,0),Quaternion.identity);
		}

		SelectSceneInstance.SetActive(true);
	}

	/// <summary>
	/// 从首页出去时
	/// </summary>
	void OnDisable(){
		if(SelectSceneInstance != null){
			SelectSceneInstance.SetActive(false);
		}

		// Update stops running once the object is disabled, so the progress page is closed here
		// instead.
		hideProgress();
	}

	private void showProgress(){
		// The isProgress guard keeps the page from being shown twice in one loading period, and it
		// keeps ClosePage from being called when nothing is shown.
		if(isProgress) return;

		isProgress = true;
		TTUIPage.ShowPage<UIProgress>();
	}

	private void hideProgress(){
		if(isProgress){
			TTUIPage.ClosePage<UIProgress>();
			isProgress = false;
		}
	}

	private bool isProgress = false;
	void Update(){
		if(PlanetService.Default.IsOnLoading){
			showProgress();
		}
		else{
			hideProgress();
		}

		if (OnUpdate != null){
			OnUpdate();
		}
	}

	public delegate void OnUpdateDelegate();
	public event OnUpdateDelegate OnUpdate;

	public GameObject IconPrefabByName(string name){
		foreach (var item in icons)
		{
			// The first prefab with a matching name wins, and the result is null if none matches.
			if(item.name == name){
				return item;
			}
		}

		return null;
	}

	public GameObject IconObjectByName(string name){

		// Returns a fresh instance on every call, or null when no prefab in icons has that name.
		var prefab = IconPrefabByName(name);

		if(prefab == null){
			return null;
		}
		else{
			return Instantiate(prefab);
		}
	}
}
