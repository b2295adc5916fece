/*
 * Shows one planet entry in a selection list and switches its display as that planet's assets
 * load. UpdateData stores the entry, draws the info texts and runs one Update pass straight away.
 * After that, each frame shows a progress group, an error group or the planet info, depending on
 * AssetsLoadManager2's state for the planet Id.
 */
using UnityEngine;
using UnityEngine.UI;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;

public class PlanetCell: BaseCell
{   
    public Text title;
    public Text planetInfo;

    public Text progressText;
    public Image progressImage;

    public GameObject progressGroup;
    public GameObject errorGroup;

    private SelectTargetData data;

    /// <summary>
    /// Guards ShowPlanetInfo so the texts are built once per switch back to the info view, not
    /// every frame.
    /// </summary>
    private bool planetShown = false;

    public override void UpdateData(SelectTargetData d)
    {
        data = d;
        planetShown = false;

        ShowPlanetInfo();
        Update();
    }

    private void ShowPlanetInfo()
    {
        if (planetShown) return;
        planetShown = true;
        progressGroup.SetActive(false);
        errorGroup.SetActive(false);

        PlanetEntity planet = data.planet;
        ArDisplayObjectData ardata = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);

        // PAPER and ENVAR entries show product_name as the title; every other type shows name.
        title.text = data.type != CellType.PAPER && data.type != CellType.ENVAR ? ardata.name : ardata.product_name;

        if (OptionsService.Default.Language == "zh-Hans")  // 为手机中文设置变大
        {
            title.text = string.Format("<size=70>{0}</size>", title.text);
        }

        if (data.type == CellType.PAPER)
        {
            planetInfo.text = TextService.TxtById(239); //"纸片星球";
        }
        else if (data.type == CellType.ENVAR)
        {
            planetInfo.text = ardata.name;
        }
        else
        {
            // The device count is the number of comma-separated ids: "a,b" counts 2.
            string[] dids = planet.AccountId.Split(',');
            string did = string.Format("{0}{1}{2}{3}", dids.Length, TextService.TxtById(58), planet.MaxDeviceCount, TextService.TxtById(59));
            planetInfo.text = string.Format("{0}: {1}\n{2}: {3}", TextService.TxtById(49), planet.SN, TextService.TxtById(57), did);
        }
    }

    private void ShowError()
    {
        // Clearing the flag makes the info redraw when loading later succeeds.
        planetShown = false;
        progressGroup.SetActive(false);
        errorGroup.SetActive(true);
    }

    private void ShowProgress()
    {
        planetShown = false;
        progressGroup.SetActive(true);
        errorGroup.SetActive(false);

        // progress 
        float p = AssetsLoadManager2.Default.Progress(data.planet.Id);
        // The percentage is floored, so 0.537 shows 53%.
        progressText.text = Mathf.Floor(p * 100) + "%";
        progressImage.fillAmount = p;
    }

    /// <summary>
    /// Runs every frame but does nothing until UpdateData has supplied data.
    /// </summary>
    private void Update()
    {
        if (data == null)
        {
            return;
        }

        if(AssetsLoadManager2.Default.IsComplete(data.planet.Id))
        {
            if (AssetsLoadManager2.Default.IsError(data.planet.Id))
            {
                ShowError();
            }
            else
            {
                ShowPlanetInfo();
            }
        }
        else // 加载进度
        {
            ShowProgress();
        }
    }
}
