/*
 * Pop-up page that finds the two Pointer markers p1 and p2 in its prefab. It sends each one's
 * released screen position to a different PlanetManager rotation setter. Refresh does nothing.
 */
using UnityEngine;

public class UIPointer : TTUIPage
{
	public UIPointer() : base(UIType.PopUp, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
	{
		uiPath = "ui/tool/UIPointer";
	}

	//初始化组件
	public override void Awake(GameObject go)
	{
		Pointer p1 = go.transform.FindNest("p1").GetComponent<Pointer>();
		Pointer p2 = go.transform.FindNest("p2").GetComponent<Pointer>();

		// Assigning, not adding, replaces any handler the Pointer already had.
		p1.onNewPosition = (pos) =>
		{
			//根据质心， 确定正确的 holder
			PlanetManager.Default.SetRotationByGebaini(pos);
			
		};

		p2.onNewPosition = (pos) =>
		{
			//根据质心， 确定正确的 holder
			PlanetManager.Default.SetRotationByDigukeng(pos);

		};
	}

	public override void Refresh()
	{
		
	}

}
