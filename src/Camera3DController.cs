/*
 * Moves a camera inside a box of positions described by three ratios in 0..1, one per axis, that a
 * subclass such as BoxCameraController turns into a transform through MovingTo. Each frame
 * Updating reads drag and zoom from the injected CameraInput and turns them into a ratio delta,
 * which keeps fading for a short time after release. It passes positionRatios plus that delta to
 * MoveTo, which clamps the sum and stores it. GoToInterestPoint instead eases the camera's world
 * position and rotation toward a named InterestPoint, and input stays blocked until
 * LeaveInterestPoint has animated it back.
 */
using UnityEngine;
using System.Collections.Generic;
using EaseType = Calnorex.Commons.Utils.View.Easing.EaseType;
using EaseFunction = Calnorex.Commons.Utils.View.Easing.Float.EaseFunction;
using SC = Calnorex.Commons.Utils.View.Easing.Float;

/// <summary>
/// this class provide a boxified interval of movement to camera
/// 
///   C *--------* D
///    /        /
/// A *--------* B
/// A <= A' <= B
/// C and D related to A' is B' and A
/// this class provide a method to get the livre interpolate point from 
/// parameter a and b
/// </summary>
public abstract class Camera3DController : UpdateableActor, ICameraController, ICameraController3D
{
	/// <summary>
	/// Seconds over which drag and zoom momentum fade to zero after the gesture ends; with 0.125 s
	/// left the delta is half the last active frame's step.
	/// </summary>
	private const float DRAG_ATTENUATION_TIME = 0.25f;
	private const float ZOOM_ATTENUATION_TIME = 0.25f;
	/// <summary>
	/// Zoom input is rounded to steps of 1/ZOOM_PRESITION, e.g. 0.4567 becomes 0.46, so raw changes
	/// smaller than about half a step move nothing.
	/// </summary>
	private const float ZOOM_PRESITION = 100.0f; 

	/// <summary>
	/// While true, input is not read; the IsKinematic setter also clears pending momentum.
	/// </summary>
	private bool kinematic;
	
	#region atributtes movement
		[SerializeField]
		private Camera mainCamera;		
		/// <summary>
		/// Copied into positionRatios by Init; each axis is clamped to 0..1 only once it goes
		/// through MoveTo.
		/// </summary>
		public Vector3 startPostionRatios; 
		#region zoom
		[SerializeField]
		private float startX;
		[SerializeField]
		private float startY;
		#endregion
		
		#region SPEED
			//For position movimentation
			private Vector3 positionRatios;
			/// <summary>
			/// Per-frame change added to positionRatios: x and y in viewport units from dragging, z
			/// from the rounded zoom value.
			/// </summary>
			private Vector3 delta;
			/// <summary>
			/// Holds the step of the last active frame, the starting value for the fade after a
			/// drag or zoom ends.
			/// </summary>
			private Vector3 lastDelta;      //For smooth drag in
			//For zoom movimentation
			private float lastZoom;
			//FOR INPUTS
			private CameraInput input;
			/// <summary>
			/// Previous frame's drag point in screen pixels; CheckInput copies currentDragPositon
			/// into it at the start of each call.
			/// </summary>
			private Vector2 lastDragPosition;
			private Vector2 currentDragPositon;

			/// <summary>
			/// Seconds left in the drag momentum fade; zero or less means no fade is running.
			/// </summary>
			private float speedAttenuationTime;
			private float zoomAttenuationTime;
		#endregion
		#region INTEREST POINT
			[SerializeField]
			private EaseType focusAnimEase;
			/// <summary>
			/// Resolved from focusAnimEase by the FocusEase setter; Init reassigns FocusEase so
			/// this is set before any focus animation runs.
			/// </summary>
			private EaseFunction focusEase;
			private Vector3 focusStartPos;
			private Quaternion focusStartRot;
			private Vector3 focusEndPos;
			private Quaternion focusEndRot;
			/// <summary>
			/// Counts down from focusTotalTime; the animation ends on the frame it reaches zero or
			/// below.
			/// </summary>
			private float focusRemainderTime;
			private float focusTotalTime;
		#endregion
	#endregion	

	#region zoom

	/// <summary>
	/// Searched in list order by GetInterestPoint, so the first matching name wins.
	/// </summary>
	public List<InterestPoint> InterestPoints = new List<InterestPoint>();
	[SerializeField]
	private float startZ = 10;
	[SerializeField]
	private float endX = 360;
	[SerializeField]
	private float endY = 360;	
	
	[SerializeField]
	private float endZ = 50;

	#endregion
	
	#region ICameraController implementation
	public Camera GetCamera ()
	{
		return MainCamera;
	}
	
	/// <summary>
	/// Turning it on zeroes delta and both fade timers, so no leftover momentum applies when it is
	/// turned off again.
	/// </summary>
	public bool IsKinematic {
		get {
			return kinematic;
		}
		set {
			kinematic = value;
			if (kinematic){
				delta = Vector3.zero;
				zoomAttenuationTime = 0;
				speedAttenuationTime = 0;
			}
		}
	}

	public Vector3 GetScreenPosition (Vector3 worldPos)
	{
		return GetCamera ().WorldToScreenPoint (worldPos);
	}

	/// <summary>
	/// Returns the stored z ratio in 0..1, not a distance.
	/// </summary>
	public float GetCurrentLinearZoom ()
	{
		return positionRatios.z;
	}
	
	public float MinZoom {
		get {
			throw new System.NotImplementedException ();
		}
		set {
			throw new System.NotImplementedException ();
		}
	}	
	
	public float MaxZoom {
		get {
			throw new System.NotImplementedException ();
		}
		set {
			throw new System.NotImplementedException ();
		}
	}
	
	public Camera MainCamera {
		get {
			return mainCamera;
		}
		set {
			mainCamera = value;
		}
	}
	
	/// <summary>
	/// Setters keep each start below its end: setting StartX to 400 while EndX is 360 stores 359,
	/// and a value equal to the end also becomes end minus 1.
	/// </summary>
	public float StartX {
		get {
			return startX;
		}
		set {
			startX = value < endX ? value : endX - 1;
		}
	}
	
	/// <summary>
	/// Mirrors StartX: a value not above StartX becomes StartX + 1.
	/// </summary>
	public float EndX {
		get {
			return endX;
		}
		set {
			endX = value > startX ? value : startX + 1;
		}
	}
	
	public float StartY {
		get {
			return startY;
		}
		set {
			startY = value < endY ? value : endY - 1;
		}
	}
	
	public float EndY {
		get {
			return endY;
		}
		set {
			endY = value > startY ? value : startY + 1;
		}
	}
	
	public float StartZ {
		get {
			return startZ;
		}
		set {
			startZ = value < endZ ? value : endZ - 1;
		}
	}
	
	public float EndZ {
		get {
			return endZ;
		}
		set {
			endZ = value > startZ ? value : startZ + 1;
		}
	}
	#endregion
	
	#region ICameraController3D
	/// <summary>
	/// Returns the current ratio vector, not a world position.
	/// </summary>
	public Vector3 CurrentFocusPoint {
		get {
			return positionRatios;
		}
	}
	
	[SerializeField]
	private float focusAnimationTime = 1.1f;
	/// <summary>
	/// Values under 0.1 s are raised to 0.1 s; a non-positive duration passed to GoToInterestPoint
	/// or LeaveInterestPoint falls back to this value.
	/// </summary>
	public float FocusAnimationTime {
		get { return focusAnimationTime; }
		set { focusAnimationTime = value > 0.1f ? value : 0.1f; }
	}

	/// <summary>
	/// The setter looks the ease function up by the enum's name in SC.EaseByType, so each EaseType
	/// used needs an entry under that exact name.
	/// </summary>
	public EaseType FocusEase {
		get {return focusAnimEase;}
		set { 
			focusAnimEase = value;
			focusEase = SC.EaseByType[FocusEase.ToString()];
		}
	}
	
	/// <summary>
	/// True from GoToInterestPoint until LeaveInterestPoint; while set, drag and zoom input is not
	/// read.
	/// </summary>
	public bool ShowingInterestPoint { get; private set; }
	
	/// <summary>
	/// True while a focus animation, going in or out, is running; LeaveInterestPoint ignores calls
	/// during it.
	/// </summary>
	public bool AnimatingInterestPoint { get; private set; }
	
	
	#endregion
	
	/// <summary>
	/// Size of each axis range; BoxCameraController maps a ratio r to Start + Distance * r.
	/// </summary>
	protected float DistanceX { get { return endX - startX; } } 
	protected float DistanceY { get { return endY - startY; } } 
	protected float DistanceZ { get { return endZ - startZ; } } 
	
	protected override void Init ()
	{
		base.Init ();
		// CameraInput comes from the injection context under "cameraInput", and CheckInput uses it
		// directly, so it must be registered before Init.
		input = Calnorex.Commons.Injection.Context.Instance.GetObject<CameraInput> ("cameraInput");
		// The camera is not moved here; the first Updating call that runs CheckInput places it
		// through MoveTo.
		positionRatios = startPostionRatios;
		FocusEase = FocusEase; // just to initialize the easeFunction
	}
	protected override void Updating ()
	{
		// Input is read only when a camera is set, the controller is not kinematic and no interest
		// point is shown or animating; the focus animation advances either way.
		if (!IsKinematic && mainCamera != null && !ShowingInterestPoint && !AnimatingInterestPoint) {
			CheckInput ();
		}
		TryAnimateInterestPoint ();
		base.Updating ();
	}
	private void CheckInput ()
	{
		// Each frame starts from last frame's drag point, so DeltaDragPosition is applied relative
		// to it.
		lastDragPosition = currentDragPositon;
		// On the first frame of a gesture the drag origin and zoom baseline are reset, so the
		// first delta is zero rather than a jump from an older gesture.
		if (input.StartDrag () || input.StartZoom ()) {
			currentDragPositon = input.StartDragPosition;
			lastDragPosition = currentDragPositon;
			lastZoom = GetZoomValue();
		}
		//If we are not draggin and zooming, keep the same screen position for zoom pivot
		if (input.Zooming () && !input.Dragging ()) {
			currentDragPositon = lastDragPosition = Input.mousePosition; 
		}		
		//If the user had stop zooming
		if (input.EndZoom ()) {
			// EndZoom is handled before the Zooming block updates delta.z, so lastDelta.z keeps
			// the previous frame's step as the fade's start.
			lastDelta.z = delta.z;
			zoomAttenuationTime = ZOOM_ATTENUATION_TIME;
		}
		//Zoom input
		if (input.Zooming ()) 
		{
			var zoom = GetZoomValue() ;
			// A rise in zoom value raises the z ratio by the same amount: going from 0.40 to 0.43
			// adds 0.03.
			this.delta.z = zoom - lastZoom;
			lastZoom = zoom;
		}
		else if (zoomAttenuationTime > 0) {
			// Linear fade: with lastDelta.z 0.04 and 0.1 s left of 0.25 s, delta.z is 0.016.
			this.delta.z = Mathf.Lerp (0, lastDelta.z, zoomAttenuationTime / ZOOM_ATTENUATION_TIME);
			zoomAttenuationTime -= Time.deltaTime;
			if (zoomAttenuationTime <= 0) {
				this.delta.z = 0;
			}
		}

		//if the user had stop dragging
		if (input.EndDrag ()) {
			lastDelta.x = delta.x;
			lastDelta.y = delta.y;
			speedAttenuationTime = DRAG_ATTENUATION_TIME;
		}
		if (!input.Zooming ())
		{				
			if (input.Dragging ()) {
				currentDragPositon = lastDragPosition + input.DeltaDragPosition;
				// Old minus new viewport point, so the ratios move against the finger: dragging
				// right by a quarter of the screen width lowers x by 0.25.
				var drag = mainCamera.ScreenToViewportPoint (lastDragPosition) - mainCamera.ScreenToViewportPoint(currentDragPositon);							
				delta.x = drag.x;
				delta.y = drag.y;
			} else if (input.Zooming ()) {
				delta.x = delta.y = 0;
			} else if (speedAttenuationTime > 0) {						
				delta.x = Mathf.Lerp (0, lastDelta.x, speedAttenuationTime / DRAG_ATTENUATION_TIME);
				delta.y = Mathf.Lerp (0, lastDelta.y, speedAttenuationTime / DRAG_ATTENUATION_TIME);
				speedAttenuationTime -= Time.deltaTime;
				if (speedAttenuationTime <= 0) {
					delta.x = delta.y = 0;
				}
			}
		} else {
			// Zooming suppresses panning, so a pinch never also drags the camera.
			delta.x = delta.y = 0;
		}
		//set new position
		MoveTo (this.positionRatios + this.delta);	
	}
	private float GetZoomValue()
	{
		return (Mathf.Round (input.ZoomValue * ZOOM_PRESITION)) / ZOOM_PRESITION;		
	}
	public virtual void MoveTo (Vector3 ratios)
	{
		// Without a camera the ratios are not stored either, so any delta from that frame is lost.
		if (mainCamera == null) {
			return;
		}
		// Clamping keeps the camera inside the box; a delta pushing past 1 stops at the edge.
		ratios.x = Mathf.Clamp01 (ratios.x);
		ratios.y = Mathf.Clamp01 (ratios.y);
		ratios.z = Mathf.Clamp01 (ratios.z);
		// Passed by ref, so whatever MovingTo leaves in ratios is what gets stored.
		MovingTo (ref ratios);	
		this.positionRatios = ratios;
	}
	//move to desired interest point
	private void TryAnimateInterestPoint ()
	{
		if (AnimatingInterestPoint) {
			focusRemainderTime -= Time.deltaTime;
			// remainder/total falls from 1 toward 0 and the lerp runs from end to start, so as the
			// eased amount nears 0 the camera reaches focusEndPos; the world pose is set directly,
			// bypassing positionRatios.
			var amount = focusEase (focusRemainderTime/focusTotalTime, 0, 1);
			MainCamera.transform.position = Vector3.Lerp (focusEndPos, focusStartPos, amount);
			MainCamera.transform.rotation = Quaternion.Lerp (focusEndRot, focusStartRot, amount);
			AnimatingInterestPoint = focusRemainderTime > 0;
		}
	}

    /// <summary>
    /// Gos to interest point.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="useOffset">If set to <c>true</c> use offset.</param>
    public void GoToInterestPoint(string key, bool useOffset)
    {
        GoToInterestPoint(key, FocusAnimationTime, useOffset);
    }
    /// <summary>
    /// Gos to interest point.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="useOffset">If set to <c>true</c> use offset.</param>
    public void GoToInterestPoint(string key, float duration, bool useOffset)
    {
        // This overload passes isItemId false, so names must match exactly.
        GoToInterestPoint (key, duration, false, useOffset);
    }
	public void GoToInterestPoint (string key, bool isItemId, bool useOffset)
	{
		GoToInterestPoint (key, FocusAnimationTime, isItemId, useOffset);
	}
	/// <summary>
	/// The start pose is the camera's current world pose, so calling again mid-animation restarts
	/// from wherever the camera is; an unknown key throws before any state changes.
	/// </summary>
	public void GoToInterestPoint (string key, float duration, bool isItemId, bool useOffset)
	{
		var ip = GetInterestPoint (key, isItemId);
		focusStartPos = MainCamera.transform.position;
		focusStartRot = MainCamera.transform.rotation; 
		focusEndPos = ip.WorldPosition + (!useOffset ? Vector3.zero : ip.PositionOffset);
		focusEndRot = ip.Rotation;
		focusTotalTime = duration > 0 ? duration : this.FocusAnimationTime;
		focusRemainderTime = focusTotalTime;
		AnimatingInterestPoint = true;
		ShowingInterestPoint = true;
	}

	public void LeaveInterestPoint ()
	{
		LeaveInterestPoint (this.FocusAnimationTime);
	}
	
	public void LeaveInterestPoint (float duration)
	{
		// Ignored while any focus animation runs or when no point is shown, so each visit is left
		// once.
		if (AnimatingInterestPoint || !ShowingInterestPoint) {
			return;
		}
		// Swapping start and end reverses the path, returning to the pose captured by
		// GoToInterestPoint rather than one computed from the ratios.
		var tmp = focusStartPos;
		var tmp1 = focusStartRot;
		focusStartPos = focusEndPos;
		focusStartRot = focusEndRot;
		focusEndPos = tmp;
		focusEndRot = tmp1;
		focusTotalTime = duration > 0 ? duration : this.FocusAnimationTime;
		focusRemainderTime = focusTotalTime;
		AnimatingInterestPoint = true;
		ShowingInterestPoint = false;
	}	
	
	public InterestPoint GetInterestPoint (string key, bool isItemId)
	{
		for (int i = 0; i < this.InterestPoints.Count; i++) {
			string name = InterestPoints[i].Name;
			int end = name.IndexOf ('-');
			// && binds tighter than ||: with isItemId true, name "12-gate" matches key "12" by its
			// part before the first '-'; an exact name matches either way, and a name starting
			// with '-' matches only exactly.
			if (isItemId && end > 0 && name.Substring (0, end) == key || name == key) {
				return InterestPoints[i];
			}
		}
		throw new System.Exception("Don't exist interes point! key=" + key + " isItemId=" + isItemId);
	}
	
	/// <summary>
	/// Receives ratios already clamped to 0..1 and places the camera for them.
	/// </summary>
	protected abstract void MovingTo (ref Vector3 ratios);
	
	#region classes
	[System.Serializable]
	public class InterestPoint
	{	
		[SerializeField]
		private Transform parent;
		
		public string Name = string.Empty;

		public Vector3 FocusRatios = Vector3.zero;
		
		//Render Data
		public Quaternion Rotation = Quaternion.identity;
		public Vector3 Position = Vector3.zero;
		public Vector3 PositionOffset = Vector3.zero;
		
		private float gizmoScale;
		public Vector3 RotationAngle {
			get { return Rotation.eulerAngles; }
			set { Rotation.eulerAngles = value; }		
		}
		/// <summary>
		/// Same field as Position; no parent transform is applied.
		/// </summary>
		public Vector3 WorldPosition {
			get { return Position; }
			set { Position = value; }
		}
		public Transform Parent {
			get { return parent; }
		}
		public Vector3 GizmosScale { get; private set; }
		/// <summary>
		/// Setting it also rebuilds GizmosScale as a uniform vector; the constructor sets 1.
		/// </summary>
		public float GizmoScale {
			get { return gizmoScale; }
			set { 
				gizmoScale = value; 
				GizmosScale = new Vector3 (value, value, value);				
			}
		}
		
		public InterestPoint (Transform parent)
		{
			this.parent = parent;
			GizmoScale = 1;			
		}
	}	
	#endregion


}
