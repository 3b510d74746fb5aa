/*
 * Turns touch input into tap, hold and swipe calls on IInteractive objects picked under the
 * fingers. Each update advances a finite state machine whose state methods poll the input facade:
 * it waits for a first finger, then presses, then ends in a tap on release, a hold once the finger
 * stays still long enough, or a swipe once it moves. Picking tries the UI camera before the game
 * camera and keeps only components that match the current interaction filter. StartedItem carries
 * the pressed item across states, and a change back to waiting input ends its press and clears it.
 */
using UnityEngine;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Utils.View;
using System;
using Calnorex.Commons.Events.Interaction;
using Calnorex.Commons.Profiles;

public partial class InteractionManager : UpdateableActor, IInteractionManager
{
	public InputFacade inputFacade;
	
	public const string INTERACTION_MASK_NAME = "Interactive";
	
	/// <summary>
	/// Screen distance between swipe samples: StateSwiping walks each frame's finger movement in
	/// steps of this length, so a fast move still touches the items it passes between frames.
	/// </summary>
	public const float SWIPE_STEP_DISTANCE = 10f;
	
	/// <summary>
	/// Limit for DisplayUtils.Near between the start and current press positions. It separates a
	/// still press, which can become a tap or a hold, from a move that leads toward a swipe.
	/// </summary>
	public const float NEAR_THRESHOLD_DISTANCE = 0.4f;
	
	private const int STATE_WAITING_INPUT = 0;
	private const int STATE_PRESSING = 1;
	private const int STATE_STARTING_SWIPE = 2;
	private const int STATE_WAITING_RELEASE = 3;
	private const int STATE_SWIPING = 4;
	
	private FiniteStateMachine fsm;
	/// <summary>
	/// Starts as the default filter; SetInteractionFilter replaces it and OnApplicationReloaded
	/// restores the default.
	/// </summary>
	private InteractionFilter interactionFilter = InteractionFilter.DefaultFilter();

	/// <summary>
	/// Mask with only the interactive layer's bit set, built in Init; for example, layer index 8
	/// gives 1 &lt;&lt; 8 = 256. It is static, so all instances share it.
	/// </summary>
	private static int interactiveLayerMask;
	
	public override bool RequiresContext
	{
		get
		{
			return true;
		}
	}
	
	protected Camera GameCamera
	{
		get
		{
			return CameraControllerProxy.Instance.GetCamera();
		}
	}
	
	protected Camera NGUICamera
	{
		get
		{
			return CameraControllerProxy.Instance.GetNGUI2DCamera();
		}
	}
	
	/// <summary>
	/// Returns the layer index, not a bit mask; Init shifts this same index to build
	/// interactiveLayerMask.
	/// </summary>
	public static int INTERACTION_MASK
	{
		get { return LayerMask.NameToLayer(INTERACTION_MASK_NAME); }
	}
	
	public static float HoldSensitivity
	{
		// A hold needs longer than a tap: the tap window plus an offset from the profile settings.
		get { return ProfileSettings.TapSensitivity + ProfileSettings.HoldSensitivityOffset; }
	}
	
	public static float TapSensitivity
	{
		get { return ProfileSettings.TapSensitivity; }
	}
	
	public IInteractive StartedItem
	{
		get;
		private set;
	}
	
	private Vector2 previousSwipePosition;
	private IInteractive previousSwipedItem;
	
	private Vector2 startPressedPosition;
	private Vector2 previousPressedPosition;
	private int previousFingerCount;
	private float startPressedTime;
	
	protected override void Init()
	{
		base.Init();
		
		CreateFSM();
		
		interactiveLayerMask = 1 << LayerMask.NameToLayer(INTERACTION_MASK_NAME);
	}
	
	private void CreateFSM()
	{
		fsm = new FiniteStateMachine();
		fsm.AddState(STATE_WAITING_INPUT, "WaitingInput").SetInStateMethod(StateWaitingInput);
		fsm.AddState(STATE_PRESSING, "Pressing").SetInStateMethod(StatePressing);
		fsm.AddState(STATE_STARTING_SWIPE, "StartingSwipe").SetInStateMethod(StateStartingSwipe);
		fsm.AddState(STATE_WAITING_RELEASE, "WaitingRelease").SetInStateMethod(StateWaitingRelease);
		fsm.AddState(STATE_SWIPING, "Swiping").SetInStateMethod(StateSwiping);
		
		// Registered for a change into waiting input from any state, so a press that ends by tap,
		// cancel or swipe end releases StartedItem.
		fsm.AddTransitionMethod(FiniteStateMachine.ANY_STATE, STATE_WAITING_INPUT, AnyToWaitingInput);
		
		fsm.SetInitialState(STATE_WAITING_INPUT);
	}
	
	#region State Methods
	private void StateWaitingInput()
	{
		var currentFingerCount = inputFacade.TotalFingersCount;
		
		// Only a change from no fingers to exactly one starts a press. previousFingerCount is
		// refreshed only in this state, so a finger still down when the machine returns here can't
		// start a new press until all fingers have lifted.
		if (currentFingerCount == 1 && previousFingerCount == 0)
		{
			var position = inputFacade.AverageTotalFingersPosition();
			
			Vector3 hit;
			var go = GetGameObjectUnderPos(position, out hit);
			if(go != null)
			{
				var interactive = GetInteractive(go);
				if (interactive != null)
				{
					StartedItem = interactive;
					StartedItem.StartPress(hit);
					
					// Both positions start at the touch point; previousPressedPosition then
					// follows the finger while pressing.
					previousPressedPosition = startPressedPosition = position;
					startPressedTime = Time.realtimeSinceStartup;
					
					fsm.ChangeToState(STATE_PRESSING, true);
				}
			}
		}
		
		previousFingerCount = currentFingerCount;
	}
	
	private void StatePressing()
	{
		int currFingerCount = inputFacade.TotalFingersCount;
		
		// if no fingers, a tap occured
		if (currFingerCount == 0)
		{
			bool validDisplacement = DisplayUtils.Near(previousPressedPosition, startPressedPosition, NEAR_THRESHOLD_DISTANCE);
			// The time limit is at least one frame, so a press released on the next frame still
			// counts as a tap. For example, with TapSensitivity 0.01 and a 0.033 s frame, the
			// limit is 0.033.
			bool validTime = (Time.realtimeSinceStartup - startPressedTime) <= Mathf.Max(TapSensitivity, Time.deltaTime);
			
			if (validDisplacement && validTime)
			{
				// tap!!!
				Vector3 hit;
				// With no finger left to read, the tap is checked at the last position seen while
				// pressing, and a fresh pick there must still find an item.
				var go = GetGameObjectUnderPos(previousPressedPosition, out hit);
				if (go != null)
				{
					var interactive = GetInteractive(go);
					
					if (interactive != null)
					{
						interactive.Tap(hit);
						
						if (Tapped != null)
						{
							Tapped(this, new TapEventArgs(interactive));
						}
					}
				}
			}
			
			fsm.ChangeToState(STATE_WAITING_INPUT, true);
		}
		// if only 1 finger, check if it is holding, which could lead to a swipe or a hold
		else if (currFingerCount == 1)
		{
			Vector2 pos = inputFacade.AverageTotalFingersPosition();
			// If nothing interactive is under the finger, the press stays in this state and only
			// the tracked position moves.
			IInteractive interactive = GetInteractiveUnderPos(pos);
			
			if (interactive != null)
			{
				// if no displacement
				if (DisplayUtils.Near(startPressedPosition, pos, NEAR_THRESHOLD_DISTANCE))
				{
					// if passed sensitivity time
					if (Time.realtimeSinceStartup - startPressedTime > HoldSensitivity)
					{
						// The hold goes to the item now under the finger, and the machine then
						// ignores input until every finger lifts.
						interactive.PressHeld();
						
						fsm.ChangeToState(STATE_WAITING_RELEASE, true);
					}
				}
				else
				{
					// Moving off the start position ends the press on the started item. The item
					// under the finger decides whether a swipe begins or the gesture is dropped
					// until release.
					StartedItem.EndPress();
					
					// if this is not a static interaction
					if (interactive.SwipeType != InteractionSwipeType.Static)
					{
						// now we swipe!!!
						fsm.ChangeToState(STATE_STARTING_SWIPE);
					}
					// if this is a static interaction, cancel
					else
					{						
						fsm.ChangeToState(STATE_WAITING_RELEASE, true);						
					}
				}
			}
			
			previousPressedPosition = pos;
		}
		// if more than 1 fingers, cancel current mechanic and change to STATE_WAITING_INPUT
		else if (currFingerCount > 1)
		{
			// Two or more fingers cancel the gesture; the transition into waiting input ends the
			// press.
			fsm.ChangeToState(STATE_WAITING_INPUT, true);
		}
	}
	
	private void StateWaitingRelease()
	{
		if (inputFacade.TotalFingersCount == 0)
		{
			fsm.ChangeToState(STATE_WAITING_INPUT, true);
		}
	}
	
	private void StateStartingSwipe()
	{
		// Runs for a single update: it starts the swipe on the item under the finger and seeds the
		// previous position and item that StateSwiping measures from.
		Vector2 pos = inputFacade.AverageTotalFingersPosition();
		IInteractive startingSwipeOn = GetInteractiveUnderPos(pos);
		
		// start swipe
		if (startingSwipeOn != null)
		{
			startingSwipeOn.StartSwipe();
		}
		
		previousSwipePosition = pos;
		previousSwipedItem = startingSwipeOn;
		
		fsm.ChangeToState(STATE_SWIPING, true);
	}
	
	private void StateSwiping()
	{
		int currFingerCount = inputFacade.TotalFingersCount;
		
		// move the swipe
		if (currFingerCount > 0)
		{
			Vector2 currSwipePosition = inputFacade.AverageTotalFingersPosition();
			
			Vector2 dir = currSwipePosition - previousSwipePosition; // current vector
			float totalDist = dir.magnitude; // distance
			dir /= totalDist; // normalized direction
			
			// Example: a move of 25 from the previous position gives 3 steps, sampled at 10, 20
			// and 25. With no movement, steps is 0 and nothing is sampled.
			int steps = (int)Mathf.Ceil(totalDist / SWIPE_STEP_DISTANCE);
			for (int i = 1; i <= steps; i++)
			{
				var preciseDist = Mathf.Min(i * SWIPE_STEP_DISTANCE, totalDist);
				SwipeAtPosition(previousSwipePosition + dir * preciseDist);
			}
			
			previousSwipePosition = currSwipePosition;
		}
			// end swipe
		else
		{
			// Lifting all fingers ends swiping and clears the tracked item so the next swipe
			// starts fresh.
			previousSwipedItem = null;
			
			fsm.ChangeToState(STATE_WAITING_INPUT, true);
		}
	}
	
	private void SwipeAtPosition(Vector2 position)
	{
		// find current swipe object
		IInteractive currSwipeObject = GetInteractiveUnderPos(position);
		
		// if there was a change of objects
		if (currSwipeObject != previousSwipedItem)
		{
			// leave last object
			if (previousSwipedItem != null)
			{
				if (previousSwipedItem.SwipeType != InteractionSwipeType.Static)
				{
					previousSwipedItem.EndSwipe();
				}
			}
			
			// start swipe at new object
			if (currSwipeObject != null)
			{
				if (currSwipeObject.SwipeType != InteractionSwipeType.Static)
				{
					currSwipeObject.StartSwipe();
				}
			}
			
			previousSwipedItem = currSwipeObject;
		}
		
		// tick in current object
		if (currSwipeObject != null && currSwipeObject != null)
		{
			if (currSwipeObject.SwipeType != InteractionSwipeType.Static)
			{
				currSwipeObject.Swiping();
			}
		}
	}
	#endregion

	#region Transition methods
	private void AnyToWaitingInput()
	{
		if (StartedItem != null)
		{
			StartedItem.EndPress();
			StartedItem = null;
		}
	}
	#endregion
	
	private IInteractive GetInteractive(GameObject go)
	{
		// Looks on the hit object first and then up its parents, so a collider on a child can
		// stand for an interactive parent.
		var interactiveComponent = go.GetComponent(typeof(IInteractive));
		if (interactiveComponent == null)
		{
			interactiveComponent = go.GetComponentInParent(typeof(IInteractive));
		}
		
		// make sure this interactive obeys the current filter
		if (interactiveComponent != null && ((IInteractive)interactiveComponent).MatchFilter(interactionFilter))
		{
			IInteractive interactive = (IInteractive)interactiveComponent;
			return interactive;
		}
		
		return null;
	}

	private GameObject GetGameObjectUnderPos(Vector2 pos, out Vector3 hitPosition)
	{	
		hitPosition = Vector3.zero;

		// first try nguicamera
		var nguiPicked = GetGameObjectUnderPosInUICamera(pos, out hitPosition , NGUICamera);

		if (nguiPicked)
		{
			return nguiPicked;
		}

		// then try maincamera
		var mainPicked = GetGameObjectUnderPosInCamera(pos, out hitPosition, GameCamera);

		if (mainPicked)
		{
			return mainPicked;
		}

		return null;
	}

	private GameObject GetGameObjectUnderPosInCamera(Vector2 pos, out Vector3 hitPosition, Camera camera)
	{
		hitPosition = Vector3.zero;
		
		if(camera == null)
		{
			return null;
		}
	
		hitPosition = Vector3.zero;
		
		var ray = camera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
		RaycastHit hit;

        // Casts a sphere of radius 0.2 along the ray with unlimited range, against the interactive
        // layer only, so a narrow miss of a small collider still picks it.
        if (Physics.SphereCast(ray, 0.2f,out hit,float.PositiveInfinity, interactiveLayerMask))
		{
			hitPosition = hit.point;
			return hit.collider.gameObject;
		}


		return null;
	}
	
	private IInteractive GetInteractiveUnderPos(Vector2 pos)
	{
		Vector3 hitPosition;
		
		var hit = GetGameObjectUnderPos(pos, out hitPosition);
		if (hit != null)
		{
			return GetInteractive(hit);
		}
		
		return null;
	}
	
	protected override void Updating()
	{
		base.Updating();
		
		// Each actor update runs the method of the current state once.
		fsm.Update();
	}
	
	#region IInteractionManager.
	public event EventHandler<TapEventArgs> Tapped;

	public void SetInteractionFilter(InteractionFilter filter)
	{
		interactionFilter = filter;
	}

	public void OnApplicationReloaded(object sender, EventArgs args)
	{
		SetInteractionFilter(InteractionFilter.DefaultFilter());
	}
	#endregion
}
