/*
 * Shows the text for TextId in the dynamic font, and rereads it on every enable.
 */
using UnityEngine;
using UnityEngine.UI;
using DordeZo;
using DordeZo.Services;

public class SingleLabel : MonoBehaviour {

	public int TextId;

	Text txt;

	void Awake(){
		txt = GetComponent<Text>();
		txt.font = FontService.GetDynamicFont();
	}

	void OnEnable(){
		txt.text = TextService.TxtById(TextId);
	}
	
}
