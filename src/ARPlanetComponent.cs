/*
 * Supplies a UIScanViewPlanet for the base class to register on Awake.
 */
using UnityEngine;

public class ARPlanetComponent : ARSceneComponentBase
{
	protected override void onAwake()
	{

	}

	protected override UIScanViewBase createScanView()
	{
		return new UIScanViewPlanet();
	}
}
