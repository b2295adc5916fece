/*
 * Drives the planet model's visibility and placement for AR scanning. Awake registers the instance
 * as Default and finds the light and satellite components, and Start subscribes UpdateScanState to
 * ARManager tracking results. A tracking result picks a MarkerOption: a default for the tracking
 * kind, replaced by the current entity's option for the tracked area when one exists. refreshData
 * copies that option into the Tx..Rw fields, and UpdateTransform applies them to PlanetGameObject
 * and writes them back to options and both services. User edits such as move, rotate, scale and
 * reset change the fields and then call UpdateTransform, while ChangeStatus swaps the Status and
 * reapplies every visibility toggle.
 */
using System;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Newtonsoft.Json;
using DordeZo;

public class PlanetManager : MonoBehaviour
{
	public static PlanetManager Default
	{
		get;
		private set;
	}
	protected Status CurrentStatus
	{
		get;
		private set;
	}
	public ImageARLight ImageLight
	{
		get;
		private set;
	}
	public PlanetARLight ObjectLight
	{
		get;
		private set;
	}
	public PlanetsSateliteSun OtherPlanets
	{
		get;
		private set;
	}
	public GameObject PlanetTarget;
	public GameObject EnvShadow;

	public GameObject PlanetGameObject;
	public GameObject PlanetGameObjectIMG;
	public GameObject PlanetGameObjectAR;
	public GameObject galaxyenvGameObject;
	public GameObject PlanetMesh;
	/// <summary>
	/// updateOptions writes the current transform fields back into whatever object this holds, and
	/// the services are handed this same reference.
	/// </summary>
	public MarkerOption options = EntityDefaultOptions.DefaultEmptyOption;

	/// <summary>
	/// Tx..Tz are translation in target scale (UpdateTransform divides them by PlanetTarget's x
	/// scale), Sx..Sz local scale and Rx..Rw rotation quaternion components; UpdateTransform
	/// overwrites the transform from these fields, so any direct transform change must be copied
	/// back into them.
	/// </summary>
	public float Tx;
	public float Ty;
	public float Tz;
	public float Sx;
	public float Sy;
	public float Sz;
	public float Rx;
	public float Ry;
	public float Rz;
	public float Rw;

	private GameObject moonDebug;

	private Transform GebainiTrans;
	private Transform DigukengTrans;
    private Camera mainCamera;

	private IDisposable TrackingResultSub;
	private IDisposable CurrentEntitySub;
	private bool isDebug = false;

	/// <summary>
	/// Reference scale captured in Start; in env AR, scan image and poster modes the local position
	/// is scaled by current scale divided by this value.
	/// </summary>
	private float initScale = 0.05f;

	/// <summary>
	/// Expects a "points_manager/Moon_basic_debug" child chain; Transform.Find returns null
	/// otherwise and the .gameObject access then throws.
	/// </summary>
	private void initMoonDebug()
	{
		Transform trans = PlanetGameObject.transform.Find("points_manager");

		moonDebug = trans.Find("Moon_basic_debug").gameObject;
		moonDebug.SetActive(true);
	}

	private void initGebainiPosition()
	{
		Transform trans = PlanetGameObject.transform.Find("points_manager");
		Transform trans1 = trans.Find("Moon_basic_debug");
		GebainiTrans = trans1.Find("gebaini_location");
	}

	private void initDigukengPosition()
	{
		Transform trans = PlanetGameObject.transform.Find("points_manager");
		Transform trans1 = trans.Find("Moon_basic_debug");
		DigukengTrans = trans1.Find("digukeng_location");
	}

	/// <summary>
	/// The true arguments include inactive children, so the lights and satellites are found even
	/// when their objects are disabled.
	/// </summary>
	private void Awake()
	{
		CurrentStatus = new Status
		{
			MoonAr = false,
			MoonTexture = false,
			MoonDebug = false,
			MeshBall = false,
			LocationPoint = false,
			Galaxy = false,
			Draggable = false,
		};
		ImageLight = this.PlanetGameObjectIMG.GetComponentInChildren<ImageARLight>(true);
		ObjectLight = this.PlanetGameObjectAR.GetComponentInChildren<PlanetARLight>(true);
		OtherPlanets = PlanetGameObject.GetComponentInChildren<PlanetsSateliteSun>(true);

		Default = this;
	}

	// Use this for initialization
	void Start()
	{
		this.mainCamera = Camera.main;

		// Disposes the earlier subscription if one is held, so results are not delivered twice.
		if (TrackingResultSub != null)
		{
			TrackingResultSub.Dispose();
			CurrentEntitySub.Dispose();
		}

		// Each tracking result runs UpdateScanState.
		TrackingResultSub = ARManager.Instance.TrackingResult.Subscribe(UpdateScanState);
		ToggleEnvShadow(false);

		// Read in Start, after scene setup, so it records the scale the planet was authored with.
		initScale = PlanetGameObject.transform.localScale.x;
	}

	/// <summary>
	/// Turns on debug mode for good: afterwards refreshLocationPoint does nothing,
	/// refreshObjectDebug toggles the whole planet and ChangeStatus forces several flags off. It
	/// also caches the two marker transforms that rotateGebaini, rotateDigukeng and RotateDigu
	/// read, so those need this call first.
	/// </summary>
	public void StartDebugBall()
	{
		initMoonDebug();
		initGebainiPosition();
		initDigukengPosition();
		isDebug = true;
	}

	void refreshObjectAr()
	{
		PlanetGameObjectAR.GetComponent<MeshRenderer>().enabled = CurrentStatus.MoonAr;
		var an = PlanetGameObjectAR.GetComponent<Animator>();
		// The animator gets 1 only while the AR moon is shown and the scan view is not in amend
		// mode, otherwise 0.
		var trackvalue = CurrentStatus.MoonAr && !ScanViewController.Default.OnAmend ? 1 : 0;
		an.SetInteger("Moon_basic_objectar_trackjudge", trackvalue);
	}

	void refreshObjectIMG()
	{
		PlanetGameObjectIMG.GetComponent<MeshRenderer>().enabled = CurrentStatus.MoonTexture;
		var an = PlanetGameObjectIMG.GetComponent<Animator>();
		var trackvalue = CurrentStatus.MoonTexture && !ScanViewController.Default.OnAmend ? 1 : 0;
		an.SetInteger("Moon_basic_trackjudge", trackvalue);

		// In Background state the renderer and animator are still updated, but the light's follow
		// camera is left as it was.
		if (ScanViewController.Default.State == ScanViewController.ViewState.Background)
		{
			return;
		}
		if (CurrentStatus.MoonTexture)
		{
			ImageLight.FollowCamera = mainCamera;
		}
		else
		{
			ImageLight.FollowCamera = null;
		}
	}

	void refreshMeshBall()
	{
		// The mesh object is only ever activated here, never deactivated; once active it is hidden
		// through its renderer alone.
		if (!PlanetMesh.activeSelf)
		{
			PlanetMesh.SetActive(CurrentStatus.MeshBall);
		}
		PlanetMesh.GetComponent<MeshRenderer>().enabled = CurrentStatus.MeshBall;
	}

	void refreshLocationPoint()
	{
		// In debug mode location points are left as they are.
		if (isDebug)
		{
			return;
		}
		if (CurrentStatus.LocationPoint)
		{
			LocationManager.Default.Show();
		}
		else
		{
			LocationManager.Default.Hide();
		}
	}

	void refreshGalaxy()
	{
		if (CurrentStatus.Galaxy)
		{
			galaxyenvGameObject.GetComponent<galaxy_env_paraset>().galaxy_env_animator_trackfound();
		}
		else
		{
			galaxyenvGameObject.GetComponent<galaxy_env_paraset>().galaxy_env_animator_tracklost();
		}
	}

	void refreshObjectDebug()
	{
		if (!isDebug)
		{
			return;
		}
		PlanetGameObject.SetActive(CurrentStatus.MoonDebug);
	}

	void refreshLocationPointFilter()
	{
		// Null filter values are passed through unchanged.
		LocationsService.Default.MaxLevelFilter = CurrentStatus.LocationPointMaxLevelFilter;
		LocationsService.Default.MaxCountFilter = CurrentStatus.LocationPointMaxCountFilter;
	}

	void refreshDraggable()
	{
		PlanetGameObject.GetComponent<TouchPlanet>().enabled = CurrentStatus.Draggable;
	}

	/// <summary>
	/// Every refresh reads CurrentStatus, so it must be assigned before this runs.
	/// </summary>
	void refreshByStatus()
	{
		refreshObjectAr();
		refreshObjectIMG();
		refreshObjectDebug();
		refreshMeshBall();
		refreshLocationPoint();
		refreshGalaxy();
		refreshLocationPointFilter();
		refreshDraggable();
	}

	/// <summary>
	/// In debug mode the passed object itself is modified, including the shared StateHideAll if
	/// that is passed; MoonDebug becomes true only while the view is Showing. The reference is
	/// stored, so later changes by the caller take effect on the next refresh.
	/// </summary>
	public void ChangeStatus(Status status)
	{
		if (isDebug)
		{
			status.MoonDebug = ScanViewController.Default.State == ScanViewController.ViewState.Showing;
			status.Galaxy = false;
			status.LocationPoint = false;
			status.MoonTexture = false;
			status.Draggable = false;
		}
		CurrentStatus = status;
		refreshByStatus();
	}

	public void ResetDragableObject()
	{
		PlanetGameObject.GetComponent<TouchPlanet>().Reset();
	}

	public void SetCenterPlanet(int planet)
	{
		OtherPlanets.currentPlanetEnv(planet);
	}

	public void SetImageMaterial(Material mat)
	{
		PlanetGameObjectIMG.GetComponent<Renderer>().material = mat;
	}
	public Material GetImageMaterial()
	{
		return PlanetGameObjectIMG.GetComponent<Renderer>().material;
	}
	/// <summary>
	/// Stores the components and applies them; the transform is not read back.
	/// </summary>
	public void SetRoation(Quaternion rot)
	{
		Rx = rot.x;
		Ry = rot.y;
		Rz = rot.z;
		Rw = rot.w;
		UpdateTransform();
	}

	public void AddRotation(Quaternion rot)
	{
		// Left-multiplying applies rot in world space on top of the current field rotation.
		SetRoation(rot * GetRotation());
	}

	public void SetScale(Vector3 scale)
	{
		Sx = scale.x;
		Sy = scale.y;
		Sz = scale.z;
		UpdateTransform();
	}

	/// <summary>
	/// World position by default; false gives the position relative to the parent.
	/// </summary>
	public Vector3 GetPosition(bool world = true)
	{
		if (world)
		{
			return PlanetGameObject.transform.position;
		}
		else
		{
			return PlanetGameObject.transform.localPosition;
		}
	}

	public Vector3 GetScale()
	{
		return new Vector3(Sx, Sy, Sz);
	}

	public Quaternion GetRotation()
	{
		return new Quaternion(Rx, Ry, Rz, Rw);
	}

	/// <summary>
	/// Turns the planet about its center along the shortest arc so that the direction from center
	/// to GebainiTrans points at the clicked surface point.
	/// </summary>
	private void rotateGebaini(Vector3 point)
	{
		var gebaniWorldPos = this.PlanetGameObject.transform.position;
		var unitPUtoG = (this.GebainiTrans.position - gebaniWorldPos).normalized;
		var unitPUtoSurface = (point - gebaniWorldPos).normalized;

		var rotByUnityToS = Quaternion.FromToRotation(unitPUtoG, unitPUtoSurface);
		var rotAfter = rotByUnityToS * PlanetGameObject.transform.rotation;

		PlanetGameObject.transform.rotation = rotAfter;

		// Copied into the fields because UpdateTransform rewrites transform.rotation from them and
		// would otherwise undo the turn.
		var rot = PlanetGameObject.transform.rotation;
		this.Rx = rot.x;
		this.Ry = rot.y;
		this.Rz = rot.z;
		this.Rw = rot.w;

		UpdateTransform();
	}

	/// <summary>
	/// Left-multiplies, so the turn is about axis in world space, not the object's local axes.
	/// </summary>
	private Quaternion RotateByAngleAxis(Quaternion quat, float angle, Vector3 axis)
	{
		var rat = Quaternion.AngleAxis(angle, axis);
		var aquat = rat * quat;
		quat = aquat;
		return quat;
	}

	private void planetRotateByAngleAxis(float angle, Vector3 axis)
	{
		PlanetGameObject.transform.rotation = RotateByAngleAxis(PlanetGameObject.transform.rotation, angle, axis);
	}

	/// <summary>
	/// Twists the planet about the axis through GebainiTrans so that DigukengTrans turns toward the
	/// clicked point. Vector3.Angle has no sign, so both +angle and -angle are tried, the marker
	/// position is sampled after each and undone, and the sign whose sample lies nearer the click
	/// is applied. Example: angle 30, d1 0.1 and d2 0.5 applies +30.
	/// </summary>
	private void rotateDigukeng(Vector3 point)
	{
		var gebaniWorldPos = this.PlanetGameObject.transform.position;
		var upVector = (this.GebainiTrans.position - gebaniWorldPos).normalized;

		//原本的gebaini到digukeng方向
		var origAngleVector = (this.DigukengTrans.position - gebaniWorldPos).normalized;
		//点击的地面点到gebaini方向
		var clickVector = (point - gebaniWorldPos).normalized;

		// Both directions have upVector subtracted before measuring; the result lies between 0 and
		// 180 degrees.
		var angle = Vector3.Angle(origAngleVector - upVector, clickVector - upVector);
		planetRotateByAngleAxis(angle, upVector);

		Vector3 v1 = this.DigukengTrans.position;

		// Undoes the +angle trial so the -angle trial starts from the original rotation.
		planetRotateByAngleAxis(-angle, upVector);

		planetRotateByAngleAxis(-angle, upVector);
		Vector3 v2 = this.DigukengTrans.position;

		// Restores the original rotation before the chosen sign is applied.
		planetRotateByAngleAxis(angle, upVector);

		var d1 = Vector3.Distance(v1, point);
		var d2 = Vector3.Distance(v2, point);

		planetRotateByAngleAxis((d1 < d2) ? angle : -angle, upVector);

		var rot = PlanetGameObject.transform.rotation;
		this.Rx = rot.x;
		this.Ry = rot.y;
		this.Rz = rot.z;
		this.Rw = rot.w;

		UpdateTransform();
	}

	/// <summary>
	/// Applies the fields to PlanetGameObject. Example: Tx 1 with PlanetTarget x scale 2 gives
	/// local x 0.5; in env AR, scan image or poster mode a planet scale of 0.1 against initScale
	/// 0.05 doubles that to 1. localTranslation is the inverse.
	/// </summary>
	public void UpdateTransform()
	{
		PlanetGameObject.transform.rotation = this.GetRotation();
		PlanetGameObject.transform.localScale = this.GetScale();
		PlanetGameObject.transform.localPosition = new Vector3(Tx, Ty, Tz) / this.PlanetTarget.transform.localScale.x;

		if (ScanViewController.Default.IsEnvAR || ScanViewController.Default.IsScanImage || ScanViewController.Default.IsActivityPoster)
		{
			var cur = this.PlanetGameObject.transform.localScale.x;
			var scale = cur / initScale;
			this.PlanetGameObject.transform.localPosition *= scale;
		}
		updateOptions();
	}

	/// <summary>
	/// Mirrors the fields into options and hands it to both services, so every transform change
	/// reaches them.
	/// </summary>
	void updateOptions()
	{
		this.options.Translate.X = Tx;
		this.options.Translate.Y = Ty;
		this.options.Translate.Z = Tz;
		this.options.Scale.X = Sx;
		this.options.Scale.Y = Sy;
		this.options.Scale.Z = Sz;
		this.options.Rotation.X = Rx;
		this.options.Rotation.Y = Ry;
		this.options.Rotation.Z = Rz;
		this.options.Rotation.W = Rw;

		FactoryService.Default.SetCurrentMarkerOptions(options);
		EntityService.Default.SetCurrentMarkerOptions(options);
	}

	/// <summary>
	/// Only an entity that exists and is not empty on the server can replace the default; when no
	/// option matches the area name an error is logged and the default stays.
	/// </summary>
	private void optionsFromEnity(string aeraName)
	{
		var entity = EntityService.Default.CurrentEntity.Value;
		if (entity == null)
		{
			return;
		}

		if (!entity.IsEmptyInServer)
		{
			var area = entity.MarkerOptions.Options.Find(o => o.Name == aeraName);
			if (area == null)
			{
				Debug.LogErrorFormat("No This Track Aera in enity options [id: {0}, aera: {1}]", entity.Id, aeraName);
			}
			else
			{
				this.options = area;
			}
			return;
		}
	}

	/// <summary>
	/// Returns early in Background state; the scan view is synced even when result is null. A Lost
	/// result keeps the current options and transform.
	/// </summary>
	private void UpdateScanState(TrackingResultInfo result = null)
	{
		if (ScanViewController.Default.State == ScanViewController.ViewState.Background)
		{
			return;
		}

		//Sync State
		ScanViewController.Default.UpdateScanState();
		//Assert
		if (result == null)
		{
			return;
		}
		if (result.mCurTrackingObjState == TrackingResultInfo.TrackingObjectState.TOS_Lost)
		{
			return;
		}
		else if (result.mCurTrackingObjState == TrackingResultInfo.TrackingObjectState.TOS_Image)
		{
			options = EntityDefaultOptions.ImageMarkerOption;
		}
		else if (result.mCurTrackingObjState == TrackingResultInfo.TrackingObjectState.TOS_Card)
		{
			options = EntityDefaultOptions.DefaultCardMarkerOption;
		}
		else
		{
			options = EntityDefaultOptions.DefaultEmptyOption;
		}

		// Order matters: the option is chosen, refreshData loads it into the fields, then
		// UpdateTransform applies them; skipping refreshData would write the old fields into the
		// new option.
		optionsFromEnity(result.TrackableAeraName);
		refreshData();
		UpdateTransform();
	}

	/// <summary>
	/// Copies options into the fields, the reverse of updateOptions; it does not touch the
	/// transform.
	/// </summary>
	public void refreshData()
	{
		Tx = options.Translate.X;
		Ty = options.Translate.Y;
		Tz = options.Translate.Z;
		Sx = options.Scale.X;
		Sy = options.Scale.Y;
		Sz = options.Scale.Z;
		Rx = options.Rotation.X;
		Ry = options.Rotation.Y;
		Rz = options.Rotation.Z;
		Rw = options.Rotation.W;
	}

	/// <summary>
	/// Acts only when the ray hits a collider named "Moon_basic"; a miss leaves everything
	/// unchanged.
	/// </summary>
	public void SetRotationByGebaini(Vector2 screenPos)
	{
		Ray ray = (this.mainCamera).ScreenPointToRay(screenPos);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit))
		{
			if (hit.collider.gameObject.name == "Moon_basic")
			{
				rotateGebaini(hit.point);
			}
		}
	}

	public void SetRotationByDigukeng(Vector2 screenPos)
	{
		Ray ray = (this.mainCamera).ScreenPointToRay(screenPos);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit))
		{
			if (hit.collider.gameObject.name == "Moon_basic")
			{
				rotateDigukeng(hit.point);
			}
		}
	}

	public void Reset()
	{
		// The ball-up default is chosen only when the current option is named "up"; every other
		// name, including null, gets the ball-down default.
		MarkerOption origOption = (options.Name == "up") ? EntityDefaultOptions.DefaultBallUpMarkerOption : EntityDefaultOptions.DefaultBallDownMarkerOption;
		Tx = origOption.Translate.X;
		Ty = origOption.Translate.Y;
		Tz = origOption.Translate.Z;
		Sx = origOption.Scale.X;
		Sy = origOption.Scale.Y;
		Sz = origOption.Scale.Z;
		Rx = origOption.Rotation.X;
		Ry = origOption.Rotation.Y;
		Rz = origOption.Rotation.Z;
		Rw = origOption.Rotation.W;
		UpdateTransform();
	}

	public void SetMoonPos(Vector3 pos)
	{
		Tx = pos.x;
		Ty = pos.y;
		Tz = pos.z;
		UpdateTransform();
	}

	/// <summary>
	/// Moves along the camera's axes in world space, then stores the matching target-scale
	/// translation into Tx..Tz. UpdateTransform then applies those values as a scaled local position.
	/// </summary>
	public void MoveX(float step)
	{
		var right = this.mainCamera.gameObject.transform.right;
		PlanetGameObject.transform.position += right * step;
		// The world move is converted back to field values so the UpdateTransform that follows
		// reproduces it.
		var pos = localTranslation();
		Tx = pos.x;
		Ty = pos.y;
		Tz = pos.z;
		UpdateTransform();
	}
	public void MoveY(float step)
	{
		var up = this.mainCamera.gameObject.transform.up;
		PlanetGameObject.transform.position += up.normalized * step;
		var pos = localTranslation();
		Tx = pos.x;
		Ty = pos.y;
		Tz = pos.z;
		UpdateTransform();
	}
	public void MoveZ(float step)
	{
		var forward = this.mainCamera.gameObject.transform.forward;
		PlanetGameObject.transform.position += forward.normalized * step;
		var pos = localTranslation();
		Tx = pos.x;
		Ty = pos.y;
		Tz = pos.z;
		UpdateTransform();
	}

	/// <summary>
	/// Converts the current local position back into the target-scale translation used by UpdateTransform.
	/// </summary>
	private Vector3 localTranslation()
	{
		// Example: local x 0.5 with target scale 2 gives 1; in the scaled modes it is divided by
		// current scale over initScale, matching UpdateTransform.
		var pos = PlanetGameObject.transform.localPosition * this.PlanetTarget.transform.localScale.x;
		if (ScanViewController.Default.IsEnvAR || ScanViewController.Default.IsScanImage || ScanViewController.Default.IsActivityPoster)
		{
			pos /= this.PlanetGameObject.transform.localScale.x / initScale;
		}
		return pos;
	}

	/// <summary>
	/// Turns by -step degrees about the camera's up axis in world space, then stores the result in
	/// the fields.
	/// </summary>
	public void RotateGebainiX(float step)
	{
		var rat = Quaternion.AngleAxis(-step, this.mainCamera.gameObject.transform.up);
		var aquat = rat * PlanetGameObject.transform.rotation;
		PlanetGameObject.transform.rotation = aquat;
		var r = PlanetGameObject.transform.rotation;
		Rx = r.x;
		Ry = r.y;
		Rz = r.z;
		Rw = r.w;
		UpdateTransform();
	}
	public void RotateGebainiY(float step)
	{
		// Turns by step degrees about the camera's right axis.
		var rat = Quaternion.AngleAxis(step, this.mainCamera.gameObject.transform.right);
		var aquat = rat * PlanetGameObject.transform.rotation;
		PlanetGameObject.transform.rotation = aquat;
		var r = PlanetGameObject.transform.rotation;
		Rx = r.x;
		Ry = r.y;
		Rz = r.z;
		Rw = r.w;
		UpdateTransform();
	}
	/// <summary>
	/// Spins about the axis from the planet center to GebainiTrans, so StartDebugBall must have
	/// run.
	/// </summary>
	public void RotateDigu(float step)
	{
		var gebaniWorldPos = this.PlanetGameObject.transform.position;
		var upVector = (this.GebainiTrans.position - gebaniWorldPos).normalized;

		var rat = Quaternion.AngleAxis(-step, upVector);
		var aquat = rat * PlanetGameObject.transform.rotation;
		PlanetGameObject.transform.rotation = aquat;
		var r = PlanetGameObject.transform.rotation;
		Rx = r.x;
		Ry = r.y;
		Rz = r.z;
		Rw = r.w;
		UpdateTransform();
	}

	/// <summary>
	/// Adds step to all three axes; nothing here stops the scale reaching zero or below.
	/// </summary>
	public void Scale(float step)
	{
		Sx += step;
		Sy += step;
		Sz += step;
		UpdateTransform();
	}

	/// <summary>
	/// alpha is taken on a 0..100 scale, e.g. 50 becomes 0.5; needs the debug object set by
	/// StartDebugBall.
	/// </summary>
	public void MoonDebugAlpha(float alpha)
	{
		var mesh = moonDebug.GetComponent<MeshRenderer>();
		var mat = mesh.material;
		if (mat == null)
		{
			return;
		}
		Color colo = new Color(0.15f, 0.15f, 0.3f, alpha / 100);
		mat.SetColor("_AddTexColor", colo);
	}

	public void MovePlanetTarget(Vector3 position)
	{
		PlanetTarget.transform.position = position;
	}

	/// <summary>
	/// A missing EnvShadow is ignored.
	/// </summary>
	public void ToggleEnvShadow(bool show = true)
	{
		if (EnvShadow != null)
		{
			EnvShadow.SetActive(show);
		}
	}

	/// <summary>
	/// One shared instance; the Status setters change it in place, so chaining on StateHideAll
	/// changes it for every later user.
	/// </summary>
	public static Status StateHideAll = new Status
	{
		 MoonAr = false
		,MoonTexture = false
		,MoonDebug = false
		,MeshBall = false
		,LocationPoint = false
		,Galaxy = false
		,Draggable = false
	};

	/// <summary>
	/// Visibility flags and location filters for ChangeStatus; each setter changes this instance
	/// and returns it for chaining.
	/// </summary>
	public class Status
	{
		public bool MoonAr;
		public bool MoonTexture;
		public bool MeshBall;
		public bool LocationPoint;
		public bool MoonDebug;
		public bool Galaxy;
		public int? LocationPointMaxLevelFilter;
		public int? LocationPointMaxCountFilter;
		public bool Draggable;

		public Status ShowMoonAr()
		{
			MoonAr = true;
			return this;
		}
		public Status HideMoonAr()
		{
			MoonAr = false;
			return this;
		}
		public Status ShowMoonTexture()
		{
			MoonTexture = true;
			return this;
		}
		public Status HideMoonTexture()
		{
			MoonTexture = false;
			return this;
		}
		public Status ShowMeshBall()
		{
			MeshBall = true;
			return this;
		}
		public Status HideMeshBall()
		{
			MeshBall = false;
			return this;
		}
		public Status ShowLocationPoint()
		{
			LocationPoint = true;
			return this;
		}
		public Status HideLocationPoint()
		{
			LocationPoint = false;
			return this;
		}
		public Status ShowMoonDebug()
		{
			MoonDebug = true;
			return this;
		}
		public Status HideMoonDebug()
		{
			MoonDebug = false;
			return this;
		}
		public Status ShowGalaxy()
		{
			Galaxy = true;
			return this;
		}
		public Status HideGalaxy()
		{
			Galaxy = false;
			return this;
		}
		public Status SetLocationPointMaxFilter(int? level, int? count)
		{
			LocationPointMaxLevelFilter = level;
			LocationPointMaxCountFilter = count;
			return this;
		}
		public Status DraggableOn()
		{
			Draggable = true;
			return this;
		}
		public Status DraggableOff()
		{
			Draggable = false;
			return this;
		}
	}
}
