/*
 * Builds a waypoint graph from WaypointView children at init and answers queries over it: lookup
 * by id, nearest waypoint, random waypoint, and a random walk along outer links. UpdateWaypoints
 * fills the id and group maps, drops null outer links, and flags every linked-to waypoint with
 * HasInner. It then derives gizmo colors from those flags. Queries read the maps, so they need
 * Init to have run, and an unknown id or group throws from the dictionary lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Calnorex.Commons.Utils.Randoms;

public class WaypointsManager : Actor {

	public List<WaypointView> Waypoints;
	/// <summary>
	/// Waypoints with an empty Id are left out; if an Id repeats, the last waypoint found wins.
	/// </summary>
	Dictionary<string, WaypointView> waypointsById;
	/// <summary>
	/// Keyed by GroupId, or by DefaultGroupId when GroupId is empty; each list keeps child order.
	/// </summary>
	Dictionary<string, List<WaypointView>> waypointsByGroup;
	public string DefaultGroupId = "Default";

	public float GizmosSize = 1;
	public Color EmptyColor = Color.red;
	public Color InnerOnlyColor = Color.yellow;
	public Color OuterOnlyColor = Color.magenta;
	public Color BothColor = Color.green;

	public override bool RequiresContext {
		get {
			return false;
		}
	}

	protected override void Init () {
		base.Init ();

		UpdateWaypoints ();

		if (Waypoints.Count < 2) {
			throw new System.Exception ("WaypointsManager error. Not enough waypoints. Need at least 2.");
		}
	}

	public WaypointView GetWaypoint (string id) {
		return waypointsById [id];
	}

	public WaypointView GetClosestWaypoint (Vector3 position, string groupId) {
		return GetClosestWaypoint (position, waypointsByGroup [groupId]);
	}

	public WaypointView GetClosestWaypoint (Vector3 position) {
		return GetClosestWaypoint (position, Waypoints);
	}

	/// <summary>
	/// Linear scan seeded with the first entry. Only a strictly smaller distance replaces the
	/// current pick, so ties keep the earlier waypoint. An empty list throws at index 0.
	/// </summary>
	WaypointView GetClosestWaypoint (Vector3 position, List<WaypointView> waypoints) {
		WaypointView closestWaypoint = waypoints [0];
		float closestDistance = Vector3.Distance (position, closestWaypoint.Position);

		for (int i = 1; i < waypoints.Count; i++) {
			WaypointView wp = waypoints [i];
			var newDistance = Vector3.Distance (position, wp.Position);

			if (newDistance < closestDistance) {
				closestDistance = newDistance;
				closestWaypoint = wp;
			}
		}

		return closestWaypoint;
	}

	public List<WaypointView> GetSimplePathToEnd (Vector3 startingPosition, string groupId) {
		return GetSimplePathToEnd (startingPosition, waypointsByGroup [groupId]);
	}

	public List<WaypointView> GetSimplePathToEnd (Vector3 startingPosition, List<WaypointView> waypoints) {
		return GetSimplePathToEnd (GetClosestWaypoint (startingPosition, waypoints));
	}

	public List<WaypointView> GetSimplePathToEnd (Vector3 startingPosition) {
		return GetSimplePathToEnd (startingPosition, Waypoints);
	}

	/// <summary>
	/// Returns the start followed by each waypoint chosen by GetRandomOuter, stopping at the first
	/// one with no outers. For example, A→B→C where C has no outers gives [A, B, C].
	/// </summary>
	public List<WaypointView> GetSimplePathToEnd (WaypointView startingWp) {
		var path = new List<WaypointView>{ startingWp };

		while (startingWp.Outers.Count > 0) {
			startingWp = startingWp.GetRandomOuter ();
			path.Add (startingWp);
		}

		return path;
	}

	public WaypointView GetRandomWaypoint (string groupId) {
		return GetRandomWaypoint (waypointsByGroup [groupId]);
	}

	public WaypointView GetRandomWaypoint () {
		return GetRandomWaypoint (Waypoints);
	}

	WaypointView GetRandomWaypoint (List<WaypointView> waypoints) {
		return waypoints [RandomUtils.Default.Range (0, waypoints.Count)];
	}

	
	void UpdateWaypoints () {
		// Rebuilt from the hierarchy, replacing the inspector list. By default Unity's
		// GetComponentsInChildren skips inactive objects.
		Waypoints = new List<WaypointView> (GetComponentsInChildren <WaypointView> ());


		waypointsById = new Dictionary<string, WaypointView> ();
		waypointsByGroup = new Dictionary<string, List<WaypointView>> ();
		foreach (WaypointView wp in Waypoints) {
			// Reset on every waypoint first, so the second pass sets it only on waypoints that
			// some outer link points to.
			wp.HasInner = false;

			if (!string.IsNullOrEmpty (wp.Id)) {
				waypointsById [wp.Id] = wp;
			}

			var groupId = !string.IsNullOrEmpty (wp.GroupId) ? wp.GroupId : DefaultGroupId;
			if (!waypointsByGroup.ContainsKey (groupId)) {
				waypointsByGroup [groupId] = new List<WaypointView> ();
			}
			waypointsByGroup [groupId].Add (wp);
		}

		foreach (WaypointView wp in Waypoints) {
			if (wp.Outers == null) {
				wp.Outers = new List<WaypointView> ();
			}

			// Walks backwards so that removing an entry does not shift entries still to be
			// visited.
			for (int i = wp.Outers.Count - 1; i >= 0; i--) {
				WaypointView outerWp = wp.Outers [i];

				if (outerWp == null) {
					wp.Outers.Remove (outerWp);
				} else {
					outerWp.HasInner = true;
				}
			}
		}

		UpdateWaypointsGizmo ();
	}

	Color GetConnectionTypeColor (ConnectionType type) {
		switch (type) {
		case ConnectionType.Empty:
			return EmptyColor;
		case ConnectionType.InnerOnly:
			return InnerOnlyColor;
		case ConnectionType.OuterOnly:
			return OuterOnlyColor;
		case ConnectionType.Both:
			return BothColor;
		default:
			return EmptyColor;
		}
	}

	void UpdateWaypointsGizmo () {
		foreach (WaypointView wp in Waypoints) {
			// No outers gives InnerOnly if the waypoint is linked to, else Empty. With outers, it
			// gives Both if linked to, else OuterOnly.
			var connectionType = wp.Outers.Count == 0 ? (wp.HasInner ? ConnectionType.InnerOnly : ConnectionType.Empty) : (wp.HasInner ? ConnectionType.Both : ConnectionType.OuterOnly);
			wp.GizmoColor = GetConnectionTypeColor (connectionType);
			wp.GizmoSize = GizmosSize;
		}
	}

	void OnDrawGizmos () {
		if (Waypoints != null) {
			foreach (WaypointView wp in Waypoints) {
				if (wp != null && wp.Outers != null) {
					foreach (WaypointView o in wp.Outers) {
						if (o != null) {
							// A target with no outers colors the arrow InnerOnly; otherwise it is
							// Both when the source has an inner, else OuterOnly.
							Gizmos.color = GetConnectionTypeColor (o.Outers.Count == 0 ? ConnectionType.InnerOnly : (wp.HasInner ? ConnectionType.Both : ConnectionType.OuterOnly));
							DrawArrowedLine (wp.Position, (o.Position - wp.Position), GizmosSize * 1.5f);
						}
					}
				}
			}
		}
	}

	void DrawArrowedLine (Vector3 pos 
		, Vector3 direction
		, float arrowHeadLength = 1
		, float arrowPosRatio = .45f
		, float arrowHeadAngle = 20f) {
		Gizmos.DrawRay (pos, direction);

		// LookRotation(direction)·back points opposite the link. Rotating it by ±arrowHeadAngle
		// about X and Y gives the four head strokes.
		Vector3 right = Quaternion.LookRotation (direction) * Vector3.back;
		Vector3 left = Quaternion.Euler (arrowHeadAngle, 0, 0) * right;
		Vector3 top = Quaternion.Euler (-arrowHeadAngle, 0, 0) * right;

		Vector3 forward = Quaternion.Euler (0, arrowHeadAngle, 0) * right;
		Vector3 back = Quaternion.Euler (0, -arrowHeadAngle, 0) * right;

		// With the default ratio, the head sits 4.5 units along a 10-unit link.
		Vector3 arrowPos = pos + direction * arrowPosRatio;

		Gizmos.DrawRay (arrowPos, left * arrowHeadLength);
		Gizmos.DrawRay (arrowPos, top * arrowHeadLength);

		Gizmos.DrawRay (arrowPos, forward * arrowHeadLength);
		Gizmos.DrawRay (arrowPos, back * arrowHeadLength);
	}

	public enum ConnectionType {
		Empty, InnerOnly, OuterOnly, Both
	}
}
