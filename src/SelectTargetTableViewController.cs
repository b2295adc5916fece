/*
 * Builds the target picker list. Awake appends virtual entries to the shared
 * ProductListHelper.VirtualEntityList: an activity poster when it is active, two image entries,
 * and two env entries when EnvARManager.IsSupport. It also hooks PlanetService's refresh callback
 * to a flag. Update consumes the flag and rebuilds the rows, and Escape asks whether to quit. A
 * tap opens the QR code view or, depending on asset load state, restarts loading or moves on.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Quantum;
using DordeZo.Model;
using DordeZo;
using DordeZo.Services;

public class SelectTargetTableViewController : SwipeTabViewController {
	public Sprite[] icons;

	bool refreshFlag = false;

	List<PlanetEntity> paperEntityList = new List<PlanetEntity>();
	/// <summary>
	/// One static swipe action shared by every planet row; its tap handler is set per row in
	/// createData.
	/// </summary>
	private static SwipeCellItemData DeleteItem = new SwipeCellItemData() {
		nameId = 223,
		color = new Color(0, 0, 0, 0.6f),
	};
	public override void Awake ()
	{
		base.Awake ();

		//建立虚拟列表
		//创建活动海报节目
        {
            if (ActivityPosterService.Default.IsActive)
            {
                var virtualEntity = PlanetEntity.NewActivityPosterEntity("activityPoster", ActivityPosterService.Default.MarkerUrl);
                ProductListHelper.VirtualEntityList.Add(virtualEntity);
            }
        }
		//创建月球探测器图片节目
		var imgEntity = PlanetEntity.NewImageEntity("imgMoon","imgMoon");
		var imgEntity2 = PlanetEntity.NewImageEntity("imgCassini","imgCassini");
		ProductListHelper.VirtualEntityList.Add(imgEntity);
		ProductListHelper.VirtualEntityList.Add(imgEntity2);
		//创建编织现实节目
		if(EnvARManager.IsSupport){
			var imgProEntity = PlanetEntity.NewImageEntity("envMoon","envMoon");
			var imgProEntity2 = PlanetEntity.NewImageEntity("envCassini","envCassini");
			ProductListHelper.VirtualEntityList.Add(imgProEntity);
			ProductListHelper.VirtualEntityList.Add(imgProEntity2);
		}

		//列表刷新时
		PlanetService.Default.OnPlanetsListRefresh = ()=>{
			// The flag defers the rebuild to the next Update, so several refreshes within one
			// frame cause one rebuild.
			refreshFlag = true;
		};

		// Triggers the first build on the first Update.
		refreshFlag = true;
	}

	void Update(){
		if(refreshFlag){
			refreshFlag = false;
			refreshPlanets();
		}

		if(Input.GetKeyUp(KeyCode.Escape)){
			MessageService2.Warning(
					TextService.TxtById(85),
					string.Empty,
					()=>{//YES
						Application.Quit();
					}
			);
		}
	}
	
	//*********************************表达层*****************************//

	Sprite spriteByPlanet(PlanetEntity planet){

		// Sprite lookup runs in three steps: planet key to display-object data, its key to an icon
		// name through SelectItemTemplete.IconMap, then name to a sprite in icons.
		var mapData = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
		string iconname = SelectItemTemplete.IconMap[mapData.key];

		return spriteByName(iconname);
	}

	Sprite spriteByName(string name){
		foreach (var icon in icons)
		{
			if(icon.name == name){
				return icon;
			}
		}

		return null;
	}

	/*********************************逻辑层*****************************/
	protected override void onRowPress (SwipeTabViewCell cell)
	{
		base.onRowPress (cell);
		SelectTargetData data = cell.cellData as SelectTargetData;

		// Non-NEW rows act only once loading has finished. After an error a tap restarts the load,
		// after success it moves on, and while still loading it does nothing.
		if(data.type == CellType.NEW){
			UISelectTarget3.Default.gotoQRCodeView();
		}
		else{
			if(AssetsLoadManager2.Default.IsComplete(data.planet.Id)){
				if(AssetsLoadManager2.Default.IsError(data.planet.Id)){
					AssetsLoadManager2.Default.Restart(data.planet.Id);
				}
				else{
					UISelectTarget3.Default.gotoNext(data.planet);
				}
			}
		}
	}

	SelectTargetData createNewData(){
		var result = new SelectTargetData();
		result.type = CellType.NEW;
		result.bg = spriteByName("new");
		return result;
	}

	SelectTargetData createVirtualData(PlanetEntity planet){
		// Every factory here except createNewData registers its planet with AssetsLoadManager2, so
		// its load state can be queried when the row is tapped.
		AssetsLoadManager2.Default.PushPlanet(planet);

		// Image keys give IMAGE rows; every other virtual entity is VIRTUAL.
		var type = PlanetKeys.IsImage(planet.PlanetKey)?CellType.IMAGE:CellType.VIRTUAL;

		var result = new SelectTargetData();
		result.type = type;
		result.planet = planet;
		result.bg = spriteByPlanet(planet);

		return result;
	}

	SelectTargetData createEnvARData(PlanetEntity planet){
		AssetsLoadManager2.Default.PushPlanet(planet);
		var result = new SelectTargetData();
		result.type = CellType.ENVAR;
		result.planet = planet;
		result.bg = spriteByPlanet(planet);
		return result;
	}

	SelectTargetData createData(PlanetEntity planet){
		AssetsLoadManager2.Default.PushPlanet(planet);

		SelectTargetData result = new SelectTargetData();
		result.type = CellType.PLANET;
		result.planet = planet;
		result.bg = spriteByPlanet(planet);

		result.items = new SwipeCellItemData[]{
			DeleteItem,
		};

		// The tapped item index is ignored because the row has only the delete item.
		result.onTapItem = (index)=>{
			UISelectTarget3.Default.unbind(planet);
		};

		return result;
	}

	private void refreshPlanets(){
		// The loader is refreshed before the rows are rebuilt, and the factories then push each
		// listed planet again.
		AssetsLoadManager2.Default.RefreshPlanets();
		//先清空数据
		list.Clear();
		//然后加载
		list.Add(createNewData());
		var myplanents = PlanetService.Default.MyPlanets;

		if(myplanents != null){
			// Walks MyPlanets backwards: [A,B,C] yields rows NEW, C, B, A, followed by the virtual
			// entries.
			for (int i = myplanents.Count - 1; i >= 0; i--)
			{
				var p = myplanents[i];
				list.Add(createData(p));
			}
		}

		//ActivityPoster是从VirtualEntityList里拿出来的，所以这里要判断一下，没有就拿掉
		{
			// The poster entry was added in Awake, so it is removed from the shared list if the
			// activity has ended since then.
			if (!ActivityPosterService.Default.IsActive)
			{
				ProductListHelper.VirtualEntityList.RemoveAll(e => e.PlanetKey == "activityPoster");
			}
		}

		for (int i = 0; i < ProductListHelper.VirtualEntityList.Count; i++)
		{
			PlanetEntity p = ProductListHelper.VirtualEntityList[i];
			list.Add(createVirtualData(p));
		}

		ReloadData();
	}
}
