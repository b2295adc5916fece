/*
 * SelectTargetData holds a planet, a background sprite and a cell kind for one row.
 * SelectTargetCell shows it with one of two content subviews: newCell for CellType.NEW and
 * planetCell for every other type. SetData hides both, enables the chosen one, hands it the data
 * and sets the background.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DordeZo;
using DordeZo.Model;
using Quantum;

public class SelectTargetData : SwipeCellData{
	public PlanetEntity planet;
	public Sprite bg;
	public CellType type = CellType.PLANET;
}

public class SelectTargetCell : SwipeTabViewCell {
	public Image background;
	public PlanetCell planetCell;
	public NewCell newCell;

	void Awake(){
		background.preserveAspect = true;
	}

	static Dictionary<string,Sprite> cache_bg = new Dictionary<string, Sprite>();

	BaseCell getContentCell(SelectTargetData d){
		if(d.type == CellType.NEW){
			return newCell;
		}
		else{
			return planetCell;
		}
	}

	public override void SetData (int index, object data)
	{
		base.SetData (index, data);

		// Both subviews are hidden first so that a reused cell never keeps the view from its
		// previous data type.
		planetCell.gameObject.SetActive(false);
		newCell.gameObject.SetActive(false);
		SelectTargetData d = data as SelectTargetData;
		
		var contentCell = getContentCell(d);
		contentCell.gameObject.SetActive(true);
		contentCell.UpdateData(d);
		background.sprite = d.bg;

	}
}
