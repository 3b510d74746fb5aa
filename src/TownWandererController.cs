/*
 * Moves a town character between waypoints of the current town world by running the
 * "WalkToWaypoint" task repeatedly. StartWandering waits in a coroutine until the waypoints
 * manager exists and is initialized. After the delay, it walks the character to the closest
 * waypoint in the default group. Each time the task completes, Updating starts a new walk to the
 * waypoint that GetRandomOuter returns from the current target. A non-null task status means the
 * character is wandering; StopWandering cancels the task and clears the status.
 */
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Characters.Controller;

[AddComponentMenu("ZCode/Controllers/TownWandererController")]
public class TownWandererController : AvatarController {
	private const string WALK_TASK = "WalkToWaypoint";
	
	private WaypointView walkingTarget;
	private bool initializingWaypoints;
	private TaskStatus walkingStatus;
	
	public TownWandererController() {}
	
	// Animation Names
	protected virtual string WalkAnimation {
		get { return "Walking"; }
	}
	
	protected virtual string IdleAnimation {
		get { return "Idle"; }
	}
	
	// Context Properties
	protected TaskConfiguredManager TaskConfiguredManager {
		get { return Calnorex.Commons.Injection.Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager"); }
	}
	
	protected WorldSwitcher WorldSwitcher {
		get { return Calnorex.Commons.Injection.Context.Instance.GetObject<WorldSwitcher>("worldSwitcher"); }
	}
	
	// Game-Specific Properties
	protected TownWorld TownWorld {
		// Null when the current world is not a TownWorld, and WaypointsManager then throws when it
		// reads Waypoints.
		get { return WorldSwitcher.CurrentWorld as TownWorld; }
	}
	
	protected WaypointsManager WaypointsManager {
		get { return TownWorld.Waypoints; }
	}
	
	protected bool Wandering {
		get { return walkingStatus != null; }
	}

	#region Wander control
	public void StartWandering() {
		StartWandering(0);
	}
	
	public void StartWandering(float delay) {
		// The flag keeps a second coroutine from starting while the first is still waiting for
		// waypoints.
		if(!Wandering && !initializingWaypoints) {
			StartCoroutine(StartWanderingWhenReady(delay));
		}
	}

	// We need this because default WaypointsManager waypoints are initialized on scene start
	private IEnumerator StartWanderingWhenReady(float delay) {
		initializingWaypoints = true;
		while(WaypointsManager == null || !WaypointsManager.Initialized) {
			yield return null;
		}
		initializingWaypoints = false;
		
		yield return new WaitForSeconds(delay);
		WalkToWaypoint(WaypointsManager.GetClosestWaypoint(GetPosition(), WaypointsManager.DefaultGroupId));
	}
	
	private void WalkToWaypoint(WaypointView target) {
		walkingTarget = target;
		// Runs the configured task in the current world, passing this controller, the target and
		// the walk animation.
		walkingStatus = TaskConfiguredManager.Execute(WALK_TASK, new { Controller = this, Target = walkingTarget, AnimationName = WalkAnimation }, WorldSwitcher.CurrentWorldId);
	}

	public void StopWandering() {
		StopWandering(true);
	}
	
	protected virtual void StopWandering(bool playIdleAnim) {
		walkingTarget = null;
		// Only a task that has not completed is cancelled.
		if(walkingStatus != null && !walkingStatus.Completed) {
			walkingStatus.Cancel();
		}
		walkingStatus = null;
		if(playIdleAnim) {
			viewController.PlayAnimation(IdleAnimation);
		}
	}
	#endregion

	#region Positioning
	public void PositionOnRandomWaypoint() {
		PositionOnRandomWaypoint(WaypointsManager.DefaultGroupId);
	}
	
	public void PositionOnRandomWaypoint(string groupId) {
		SetPosition(WaypointsManager.GetRandomWaypoint(groupId).Position);
	}
	#endregion
	
	#region Controller Overrides
	protected override void Updating() {
		base.Updating();
		// Each finished walk starts the next one, so wandering continues until it is stopped.
		if(Wandering && walkingStatus.Completed) {
			WalkToWaypoint(walkingTarget.GetRandomOuter());
		}
	}
	
	protected override void Removing() {
		base.Removing();
		// Removal stops wandering without playing the idle animation.
		StopWandering(false);
	} 
	#endregion
}
