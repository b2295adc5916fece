using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using DordeZo.Services;

/// <summary>
/// Picks a marker for the loaded globe and saves the marker setup.
/// </summary>
public class UIScan : TTUIPage
{

	Dropdown DdMarkerNames;
	Button BtnSave;

	public UIScan()
		: base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
	{
		uiPath = "ui/tool/UIScan";
	}

	//初始化组件
	public override void Awake(GameObject go)
	{
		DdMarkerNames = go.transform.FindCompOn<Dropdown>("DdMarkerNames");
		// Choosing a marker applies it at once, before any save.
		DdMarkerNames.onValueChanged.AddListener((i) => {
	
			//启用当前点的球
			this.Enable(DdMarkerNames.options[i].text);
		});

		BtnSave = go.transform.FindCompOn<Button>("BtnSave");

		BtnSave.onClick.AddListener(() =>
		{
			SaveOptions();
		});

		var BtnBack = go.transform.FindCompOn<Button>("BtnBack");

		BtnBack.onClick.AddListener(() =>
		{
			TTUIPage.ClosePage();
		});

	}

	public override void Refresh()
	{
		var names = FactoryService.Default.GetMarkerNames();

		DdMarkerNames.options = names.Select(n => new Dropdown.OptionData(n)).ToList();

		// With no names the dropdown is left empty and no marker is set up.
		if (names.Length > 0)
		{
			// Uses the current dropdown value, so after a reload it falls on whatever index was
			// chosen before, kept within the new list.
			var name = DdMarkerNames.options[Mathf.Clamp(DdMarkerNames.value, 0, names.Length - 1)].text;
			DdMarkerNames.captionText.text = name;
			DdMarkerNames.RefreshShownValue();
			Enable(name);
		}
	}

	public override void Active()
	{
		// The pointer and translate pages open alongside the scan page and close with it.
		TTUIPage.ShowPage<UIPointer>();
		TTUIPage.ShowPage<UITranslateBall>();
		base.Active();
	}

	public override void Hide()
	{
		TTUIPage.ClosePage<UIPointer>();
		TTUIPage.ClosePage<UITranslateBall>();

		base.Hide();
	}

	void Enable(string name)
	{
		FactoryService.Default.SetupMarker(name);
		// The tuning buttons move this point's option: its pose is read in and applied to the moon. A
		// point missing from the saved options starts from the globe's default for it.
		PlanetManager.Default.options = FactoryService.Default.Current.MarkerOptions.Options.Find(o => o.Name == name)
			?? DordeZo.Model.EntityMarkerOptions.ModelEmpty.Options.Find(o => o.Name == name);
		PlanetManager.Default.refreshData();
		PlanetManager.Default.UpdateTransform();
	}

	void SaveOptions()
	{
		FactoryService.Default.SaveOptions();
	}
}
