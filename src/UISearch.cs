/*
 * Page that searches entities by the text in IFSn, lists the usable results by SN, and on a pick
 * loads that entity's data and opens UIScan. Search is a coroutine that waits on
 * FactoryService.Default.Search and then reads FactoryService.Default.Entities. The results
 * therefore come through that shared service state, not a return value. Picking an entity that
 * already has an AccountId asks for confirmation before fetching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;

public class UISearch : TTUIPage
{

	InputField IFSn;
	Button BtnSearch;
	UIList EntityNameList;

	public UISearch()
		: base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
	{
		uiPath = "ui/tool/UISearch";
	}

	//初始化组件
	public override void Awake(GameObject go)
	{
		IFSn = go.transform.FindCompOn<InputField>("IFSn");
		BtnSearch = go.transform.FindCompOn<Button>("BtnSearch");

		EntityNameList = go.transform.FindCompOn<UIList>("EntityNameList");

		BtnSearch.onClick.AddListener(() =>
		{
			StartCoroutine(Search());
		});
	}

	public override void Refresh()
	{
	}

	IEnumerator Search()
	{
		var query = IFSn.text;
		yield return FactoryService.Default.Search(query);
		var entities = FactoryService.Default.Entities;
		// The same error is shown when nothing comes back and, below, when filtering leaves
		// nothing.
		if (entities == null || entities.Count == 0)
		{
			MessageService2.Error("没有找到相关的球", string.Empty, null, null, null, null);
			yield break;
		}
		//remove invalid entity(no attachment)
		entities.RemoveAll(entity => string.IsNullOrEmpty(entity.AttachmentUrl) || entity.PlanetKey == "moon08" || entity.PlanetKey == "moon03");
		if (entities.Count == 0)
		{
			MessageService2.Error("没有找到相关的球", string.Empty, null, null, null, null);
			yield break;
		}

		// Each action captures its own entity, so clicking an entry runs SetupEntity for that
		// entity. Select is lazy, but ToList evaluates it at once.
		var listItems = entities.Select(e => new KeyValuePair<string, Action>(e.SN, () => SetupEntity(e)));
		EntityNameList.Items = listItems.ToList();
	}

	IEnumerator FetchData(PlanetEntity entity)
	{
		yield return FactoryService.Default.FetchPlanetEntityData(entity);

		// The list is cleared only after the fetch finishes, just before UIScan is shown.
		EntityNameList.Clear();
		TTUIPage.ShowPage<UIScan>();
	}

	void SetupEntity(PlanetEntity entity)
	{
		// An entity with no AccountId is fetched straight away without a prompt.
		if (!string.IsNullOrEmpty(entity.AccountId))
			MessageService2.Confirm(string.Empty
				, "此球已有用户绑定， 有可能会覆盖掉原有数据引起 Bug， 是否继续？"
				, () => StartCoroutine(FetchData(entity)), null, null, null);
		else
			StartCoroutine(FetchData(entity));
	}
}
