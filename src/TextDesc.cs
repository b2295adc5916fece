/*
 * Vertically draggable text under a mask. Start or SetText marks it dirty. A coroutine then waits
 * for the end of the frame, reads the text's preferredHeight, fixes the mask at 183, computes the
 * allowed range [minY, 0] and moves the text to minY. Dragging moves the text by the pointer delta
 * and damps movement outside the range. On release, docking eases it back to the nearer bound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DordeZo;

public class TextDesc : MonoBehaviour {

	public LayoutElement mask;
	
	public float heightLevel1 = 48;
	public float heightLevel2 = 96;
	public float heightLevel3 = 154;

	
	float height = 0;
	
	float minY;
	float maxY;

	bool dirty = false;

	public float DockActionTime = 0.1f;
	float dockTo;
	float lastDockTime;
	bool onDock;

	bool outOfBound; // 标记拖动超出范围
	
	void Start () {
		dirty = true;
	}
	
	// Update is called once per frame
	void Update () {
		updateDock();

		updateDescMask();		
	}

	void updateDescMask(){
		if(!dirty) return;

		var text = GetComponent<Text>();

		StartCoroutine(refreshMaskHeight(text));
		
		dirty = false;
	}

	void updateDock(){
		if(!onDock)return;
		
		var pos = GetComponent<RectTransform>().anchoredPosition;

		//一直收敛
		float time = (DockActionTime - lastDockTime) / DockActionTime;

		if(time >= 1){
			time = 1;
			onDock = false;
		}

		var nextY = Mathf.Lerp(pos.y,dockTo,time);
		
		//时间收敛
		lastDockTime -= Time.deltaTime;
		if(lastDockTime < 0){
			lastDockTime = 0;
		}

		pos.y = nextY;

		GetComponent<RectTransform>().anchoredPosition = pos;
	}

	void callDock(){
		onDock = true;

		var nowPosition = GetComponent<RectTransform>().anchoredPosition;

		// Docks to the bound that was crossed; inside the range no docking starts.
		if(nowPosition.y < minY){
			dockTo = minY;
		}
		else if(nowPosition.y > maxY){
			dockTo = maxY;	
		}
		else{
			onDock = false;
		}
	}

	//mask大小最好适应字体大小,如此就不会有无用的文字包含在mask范围里
	IEnumerator refreshMaskHeight(Text text){

		// Waiting until the end of the frame lets preferredHeight reflect the text set this frame.
		yield return new WaitForEndOfFrame();

		height = text.preferredHeight;
		mask.preferredHeight = 183;
		isCanDrag = true; //脚本里正常算法最小高度为150差不多，这边临时把高度设为183左右，造成可以拖动
		//文字区域y的范围
		minY = mask.preferredHeight - height;
		if(minY > 0){
			minY = 0;
		}
		maxY = 0;
		//刷新显示时归到位置
		var pos = text.GetComponent<RectTransform>().anchoredPosition;
		pos.y = minY;
		text.GetComponent<RectTransform>().anchoredPosition = pos;
	}

	void textMove(float step){
		var pos = GetComponent<RectTransform>().anchoredPosition;
		
		if(pos.y < minY){
			//衰减设定
			float factor = 1 - (pos.y - minY) / ( height * 0.25f);
			step *= (factor * 0.05f);
			outOfBound = true;
		}
		else if(pos.y > maxY){
			//衰减设定
			float factor = 1 - (pos.y - maxY) / ( height * 0.25f);
			step *=  (factor * 0.05f);
			outOfBound = true;
		}
		else {
			outOfBound = false;
		}
		
		pos.y += step;
		GetComponent<RectTransform>().anchoredPosition = pos;
	}

	public void SetText(string txt){
		var text = GetComponent<Text>();
		
		text.text = txt;

		dirty = true;
	}

	#region draggable
	bool isCanDrag = false;
	public void OnDragBegin(BaseEventData data){
		var eventData = data as PointerEventData;

		// A new drag cancels any docking still in progress.
		if(onDock){
			onDock = false;
		}

		outOfBound = false;
	}	
	public void OnDrag(BaseEventData data){
		var eventData = data as PointerEventData;
		// Drags do nothing until the first mask refresh has set isCanDrag.
		if (!isCanDrag)
		{
			return;
		}
		var step = eventData.delta.y;
		textMove(step);
	}
	public void OnDragEnd(BaseEventData data){
		var eventData = data as PointerEventData;

		if(outOfBound){
			callDock();
		}

		outOfBound = false;
	}
	#endregion
}
