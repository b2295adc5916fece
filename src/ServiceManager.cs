/*
 * Starts and polls the app's background service loads. Awake loads cached options, tables, fonts,
 * per-planet locations and the image list one after another. Start requests the app token and
 * begins a version check and a product fetch that both wait for the token. Update polls service
 * states and starts the planet list fetch, token renewal and attachment load; each flag blocks a
 * second coroutine while one runs and is cleared when it ends, so the job can start again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DordeZo;
using DordeZo.Services;

using Matrix.Api;

public class ServiceManager : MonoBehaviour
{
	private bool planetFlag = false;
	private bool renewTokenFlag = false;
	private bool locationAttachmentFlag = false;

	private void Awake()
	{
		// Each yield waits for the previous load, so later loads may rely on earlier ones.
		StartCoroutine(loadFromCache());
	}

	// Use this for initialization
	void Start()
	{
		StartCoroutine(OpenIdService.Default.GetAppTokenForce());
		StartCoroutine(checkNewVersion());
		StartCoroutine(getProducts());
	}

	// Update is called once per frame
	void Update()
	{
		//开始请求月球列表
		if ((PlanetService.Default.PlanetListState == ServiceState.None) && (!planetFlag))
		{
			StartCoroutine(getMyPlanets());
			planetFlag = true;
		}

		// Renewal starts only after a successful token has expired.
		if ((OpenIdService.Default.TokenState == ServiceState.Succeed) && (!renewTokenFlag) && OpenIdService.Default.IsExpired())
		{
			StartCoroutine(renewToken());
			renewTokenFlag = true;
		}

		//开始请求地理分布的下载图片信息
		if ((LocationsService.Default.AttachmentAssetState != ServiceState.Finished || LocationsService.Default.AttachmentAssetStateHasError) && !locationAttachmentFlag)
		{
			StartCoroutine(getLocationAttachments());
			locationAttachmentFlag = true;
		}
	}

	private IEnumerator loadFromCache()
	{
		yield return OptionsService.Default.Load();
		yield return TableService.LoadAllTables();
		yield return DordeZo.Services.FontService.Default.LoadResourceFonts();
		foreach (string planet in LocationManager.Default.PlanetsArray)
		{
			yield return LocationsService.Default.ReloadLocations(planet);
		}
		yield return ImageService.Default.LoadFileList();
	}

	private IEnumerator renewToken()
	{
		yield return OpenIdService.Default.TokenRenewForce();
		renewTokenFlag = false;
	}

	private IEnumerator checkNewVersion()
	{
		yield return new WaitUntil(() => OpenIdService.Default.TokenState == ServiceState.Succeed);
		yield return VersionService.CheckUpdate();
	}

	//获取月球列表
	private IEnumerator getMyPlanets()
	{
		yield return new WaitUntil(() => OpenIdService.Default.TokenState == ServiceState.Succeed);
		yield return PlanetService.Default.GetMyPlanetsForce();
		// Cleared so Update starts another fetch if the list state is still None.
		planetFlag = false;
	}

	private IEnumerator getProducts()
	{
		yield return new WaitUntil(() => OpenIdService.Default.TokenState == ServiceState.Succeed);
		// Runs once; no flag here makes Update start it again.
		yield return ProductService.Default.GetProducts();
	}

	//获取下载图片信息
	private IEnumerator getLocationAttachments()
	{
		// Waits until locations are loaded before loading their attachments.
		yield return new WaitUntil(() => LocationsService.Default.LocationState == ServiceState.Finished);
		yield return LocationsService.Default.LoadAttachmentAssets();
		locationAttachmentFlag = false;
	}
}
