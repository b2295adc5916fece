/*
 * Lays out planet items as children spaced evenly along the camera's right axis, lets one finger
 * drag them sideways, and docks them on a slot when the finger lifts. offset records how far the
 * container has moved, and every shift goes through move, which damps travel past either end and
 * reports a slot-alignment alpha. Reset rebuilds the children from the user's planets plus two
 * fixed entries. On release, callDock sets a target offset that updateDock, run from Update,
 * interpolates toward before raising OnSelectStop.
 */
using System.Collections.Generic;
using UnityEngine;
using DordeZo;
using HedgehogTeam.EasyTouch;
using DordeZo.Services;
using DordeZo.Model;

public class ProductList : MonoBehaviour
{
    public delegate void IndexEventDelegate(int index);

    public delegate void DragEventDelegate(float offsetAlpha);

    
    public Camera camera;
    public GameObject[] prefabs;

    /// <summary>
    /// Base slot spacing; Spaceing scales it by the camera aspect.
    /// </summary>
    public float spaceingBase = 30.0f;

    private float width;

    private Vector3 left;
    private Vector3 right;
    /// <summary>
    /// Signed travel of the container along the camera's right axis since initEdge. 0 shows slot 0
    /// at the start and -Spaceing*i shows slot i, so in-range values lie between -width and 0.
    /// </summary>
    private float offset;

    private GameObject templeteByName(string name)
    {
		foreach (GameObject item in prefabs)
        {
            if (item.name == name)
                return item;
        }
        return null;
    }

    private int Count;

    /// <summary>
    /// Slots filled by putNew, queried by IndexExists and cleared by clean.
    /// </summary>
    private List<int> indexList = new List<int>();

	public event IndexEventDelegate OnSelectStop;

    public event DragEventDelegate OnOffsetX;
	
	/// <summary>
	/// Counts down from DockActionTime to 0 while a dock animation runs.
	/// </summary>
	private float lastDockTime;

	public float DockActionTime = .15f;
	
	private float dockOffset;
	
	private bool onDock;
	
	private bool onTouch;

    /// <summary>
    /// Clamps offset to the range -width..0, then rounds to the nearest slot. With Spaceing 10,
    /// offset -23 gives 2 and offset 5 gives 0.
    /// </summary>
    public int CurrentIndex
    {
        get
        {
            var cOffset = offset > 0 ? 0 : (-offset > width ? -width : offset);

            return Mathf.RoundToInt(-cOffset / Spaceing);
        }
    }

    private Vector3 CurrentLeft
    {
        get { return transform.position; }
    }

    private Vector3 CurrentRight
    {
        get { return transform.position + camera.transform.right * width; }
    }
	
	private float Spaceing
	{
		get
		{
			// With 1080x1920 pixels the ratio is 0.5625, so Spaceing equals spaceingBase; a wider
			// screen gives a larger spacing.
			return spaceingBase * ((float)camera.pixelWidth / (float)camera.pixelHeight) / 0.5625f;
		}
	}
	
	public bool IndexExists(int index)
	{
		return indexList.Exists(i => i == index);
	}
	
	public void PutPlanetByIndex(int index)
	{
		var planet = ProductListHelper.EntityByIndex(index);
		
		putPlanet(planet, index);
	}
	
	/// <summary>
	/// Places the planet only when its material asset is already available. The material is applied
	/// except for FromProduct and EnvAR types or assets named DEFAULT, which get the prefab's own
	/// material.
	/// </summary>
	private void putPlanet(PlanetEntity planet, int index)
	{
		var templeteName = SelectItemTemplete.TempleteMap[planet.PlanetKey];
		
		ArDisplayObjectData info = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
		string id = AssetBundleService.FileName<Material>(info.assets);
		Object[] objs;
		if (AssetsLoadManager2.Default.TryGetAsset(planet.Id, id, out objs))
		{
			var tex = objs != null && objs.Length > 0 &&
			          info.type != ArDisplayObjectData.ObjectType.FromProduct &&
			          info.type != ArDisplayObjectData.ObjectType.EnvAR &&
			          info.assets != "DEFAULT"
				? objs[0] as Material
				: null;

			var prefab = templeteByName(templeteName);
			
			putNew(prefab, tex, index);
		}
	}

	/// <summary>
	/// Walks MyPlanets from last to first and advances the slot even for planets still loading.
	/// Slot i therefore matches ProductListHelper.EntityByIndex(i). The two fixed entries take the
	/// last two slots, and Count always includes them.
	/// </summary>
	public void Reset()
	{
        var index = 0;
        clean();
        var userPlanets = PlanetService.Default.MyPlanets;
        for (var i = userPlanets.Count - 1; i >= 0; i--, index++)
        {
            var planet = userPlanets[i];
            if (!AssetsLoadManager2.Default.IsComplete(planet.Id))
            {
                continue;
            }
            putPlanet(planet, index);
        }
        putNew(templeteByName(SelectItemTemplete.TempleteMap["imgMoon"]), null, index++);
        putNew(templeteByName(SelectItemTemplete.TempleteMap["imgCassini"]), null, index);
        Count = userPlanets.Count + 2;
        initEdge(Count);
	}
	
	/// <summary>
	/// Positions the item relative to the container's current position, so clean must already have
	/// moved the container back to its start for slots to line up.
	/// </summary>
	private void putNew(GameObject prefab, Material mat, int index)
	{
		var pos = transform.position + camera.transform.right * Spaceing * index;
		
		var go = Instantiate<GameObject>(prefab, this.gameObject.transform, false);
		
		go.transform.position = pos;

        if (mat != null)
        {
            go.GetComponent<Renderer>().material = mat;
            var preview = go.GetComponent<PlanetPreview>();
            if (preview != null)
            {
                preview.RefreshMaterial(mat);
            }
        }
	    indexList.Add(index);
	}
	
	/// <summary>
	/// Moves the container back by -offset first, then destroys every child. Destroy is deferred,
	/// so DetachChildren empties the hierarchy at once for the items placed next.
	/// </summary>
	private void clean()
	{
		move(-this.offset);
		
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);

			Destroy(child.gameObject);
		}
		
		transform.DetachChildren();
		
		indexList.Clear();
	}
	
	/// <summary>
	/// width spans the first to the last slot, for example 4 items at Spaceing 10 give 30. offset
	/// restarts at 0.
	/// </summary>
	private void initEdge(int count)
	{
		width = Spaceing * (count - 1);
		left = transform.position;
		right = transform.position + camera.transform.right * width;
        offset = 0;
	}

    /// <summary>
    /// Shifts the container and offset by step, damping it beyond either end. For example, with
    /// Spaceing 10 and offset 4, a step of +2 becomes 2*0.6*0.4 = 0.48. The reported alpha is 1 on
    /// a slot and 0 midway between slots: offset -15 gives mod 0.5 and alpha 0.
    /// </summary>
    private void move(float step)
    {
        var maxOffset = -this.offset - width;
        var minOffset = this.offset;

        if (step < 0 && maxOffset > 0)
        {
            var offsetAlpha = 1f - maxOffset / Spaceing;

            step *= offsetAlpha * .4f;
        } else if (step > 0 && minOffset > 0)
        {
            var offsetAlpha = 1f - minOffset / Spaceing;

            step *= offsetAlpha * .4f;
        }

        var direction = camera.transform.right * step;

        transform.position += direction;

        this.offset += step;

        if (OnOffsetX != null)
        {
            var mod = Mathf.Abs(this.offset) / Spaceing;

            
            mod -= Mathf.Floor(mod);
            mod -= .5f;

            var alpha = Mathf.Abs(mod) / .5f;
            
            OnOffsetX(alpha);
        }
    }

    private Vector3 targetPos(int index)
    {
        return left + camera.transform.right * Spaceing * index;
    }

    private float targetOffset(int index)
    {
        return -Spaceing * index;
    }

	void updateDock()
	{
		if (!onDock)
			return;
		if (onTouch)
			return;
			
		// Fraction of the dock time already used, 0 on the first frame. Lerping from the moving
		// offset each frame makes the motion ease out.
		var value = (DockActionTime - lastDockTime) / DockActionTime;
		
		if (value >= 1)
		{
			value = 1;
			onDock = false;
		}
		
		
		var v = Mathf.Lerp(offset, dockOffset, value);
		var step = v - offset;

		lastDockTime -= Time.deltaTime;
		
		if (lastDockTime < 0)
			lastDockTime = 0;

        move(step);

        // Fires once, on the frame the dock finishes.
        if (!onDock && OnSelectStop != null)
        {
            OnSelectStop(CurrentIndex);
        }
	}

    /// <summary>
    /// An argument of -1 docks to the nearest slot; otherwise it docks to the given slot.
    /// </summary>
    private void callDock(int next = -1)
    {
        onDock = true;
		
		var indexTo = next != -1 ? next : CurrentIndex;

        dockOffset = targetOffset(indexTo);

        lastDockTime = DockActionTime;
    }

    private void callGoToNext(int index)
    {
        callDock(index);
    }

    /// <summary>
    /// Jumps to the slot at once through move, with no animation and no OnSelectStop.
    /// </summary>
    public void RefreshDockTo(int index)
    {
        float v2 = targetOffset(index);
        float step = v2 - offset;

       
        move(step);
    }

    /// <summary>
    /// Treats screenPos as an offset from the screen centre and casts a ray through that point. The
    /// container moves to the point Math3d.ProjectPointOnLine returns for that ray and its current
    /// position.
    /// </summary>
    public void RefreshPosition(Vector2 screenPos)
    {
        var touchRay = camera.ScreenPointToRay(new Vector3(screenPos.x + camera.pixelWidth / 2,
                        screenPos.y + camera.pixelHeight / 2, 100));
        Vector3 prodcuktPos = Math3d.ProjectPointOnLine(touchRay.origin, touchRay.direction, transform.position);

        transform.position = prodcuktPos;
    }

    #region Swipe event

    private Gesture lastGesture;

    void Start()
    {
        EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
        EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
        EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
    }

    /// <summary>
    /// Only the first finger drags the list; other fingers are ignored by all three handlers.
    /// </summary>
    void EasyTouch_On_TouchStart(Gesture gesture)
    {
        if (gesture.fingerIndex != 0)
            return;
        onTouch = true;
        lastGesture = gesture;
    }

    void EasyTouch_On_TouchDown(Gesture gesture)
    {
        if (gesture.fingerIndex != 0)
            return;
        if (!onTouch)
            return;

        var lastP = (Vector2) lastGesture.position;
        var currentP = (Vector2) gesture.position;

        // Both points are taken at depth 100 and their difference is projected on the camera's
        // right axis, so vertical movement does not scroll.
        var lastPInWorld = camera.ScreenToWorldPoint(new Vector3(lastP.x, lastP.y, 100));
        var currentPInWorld = camera.ScreenToWorldPoint(new Vector3(currentP.x, currentP.y, 100));

		var offsetVect = currentPInWorld - lastPInWorld;
		
        var offset = Vector3.Dot(offsetVect, camera.transform.right) / camera.transform.right.magnitude;
		
		move(offset);
		
        lastGesture = gesture;
		
    }

    void EasyTouch_On_TouchUp(Gesture gesture)
    {
        if (gesture.fingerIndex != 0)
            return;
        if (!onTouch)
            return;
        onTouch = false;
        lastGesture = gesture;

        // Horizontal travel since the touch began. A flick shorter than 0.2 s moves one slot, to
        // the previous slot when moving right, clamped to 0..Count-1; any other release docks to
        // the nearest slot.
        var isX = (gesture.position.x - gesture.startPosition.x);

        if (gesture.actionTime < .2f && isX != 0)
        {
            int nextIndex = isX > 0 ? CurrentIndex - 1 : CurrentIndex + 1;

            if (nextIndex < 0)
                nextIndex = 0;
            else if (nextIndex >= Count)
                nextIndex = Count - 1;
            callGoToNext(nextIndex);

        }
        else
        {
            callDock(-1);
        }
    }
    #endregion

    void Update()
    {
		updateDock();
    }
}
