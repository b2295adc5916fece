/*
 * Forwards every Update of this object to the OnUpdate callback when one is assigned, so other
 * code can run per-frame logic here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DordeZo.Model;
using DordeZo.Services;
using DordeZo;
using DG.Tweening;
using Quantum;

/// <summary>
/// 切换位置的桥.
/// </summary>
public class LocationViewMask : MonoBehaviour {
	
	public System.Action OnUpdate;

	void Update(){
		if (OnUpdate != null){
			OnUpdate();
		}
	}
}
