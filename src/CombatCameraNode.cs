/*
 * Holds an optional camera pose of position, rotation and field of view, where a null channel
 * means leave that property unchanged, and blends two poses per channel with separate easing.
 */
using UnityEngine;
using Easing = Calnorex.Commons.Utils.View.Easing;

public class CombatCameraNode
{
	public CombatCameraNode(Vector3? position = null, Vector3? rotation = null, float? fov = null)
	{
		Position = position;
		Rotation = null;
		if(rotation != null)
			Rotation = Quaternion.Euler(rotation.Value);
		FOV = fov;
	}

	public CombatCameraNode(Vector3? position = null, Quaternion? rotation = null, float? fov = null)
	{
		Position = position;
		Rotation = rotation;
		FOV = fov;
	}

	public Vector3? Position { get; set; }
	public Quaternion? Rotation { get; set; }
	public float? FOV { get; set; }

	/// <summary>
	/// Only a present position is shifted; rotation and FOV are carried over.
	/// </summary>
	public CombatCameraNode GetOffsetted(Vector3 offset)
	{
		return new CombatCameraNode(Position.HasValue ? Position + offset : (Vector3?)null, Rotation, FOV);
	}

	/// <summary>
	/// Channels match only when both have or both lack a value and the values compare equal under
	/// Unity's tolerant == on Vector3 and Quaternion; a null channel never equals a default-valued
	/// one.
	/// </summary>
	public bool Equals(CombatCameraNode node)
	{
		return Position.GetValueOrDefault() == node.Position.GetValueOrDefault() && Position.HasValue == node.Position.HasValue &&
			Rotation.GetValueOrDefault() == node.Rotation.GetValueOrDefault() && Rotation.HasValue == node.Rotation.HasValue &&
			FOV.GetValueOrDefault() == node.FOV.GetValueOrDefault() && FOV.HasValue == node.FOV.HasValue;
	}

	public static CombatCameraNode Lerp(CombatCameraNode a, CombatCameraNode b, float t, Calnorex.Commons.Utils.View.Easing.Float.EaseFunction traslationEasing, Calnorex.Commons.Utils.View.Easing.Float.EaseFunction rotationEasing, Calnorex.Commons.Utils.View.Easing.Float.EaseFunction fovEasing)
	{
		Vector3? position = null;
		// A channel is blended only when both nodes have it, otherwise it stays null; Tween turns
		// t into an eased fraction, and rotation uses Slerp.
		if (a.Position != null && b.Position != null)
			position = Vector3.Lerp(a.Position.Value, b.Position.Value, Easing.Tween(0f, 1f, t, traslationEasing));

		Quaternion? rotation = null;
		if(a.Rotation != null && b.Rotation != null)
			rotation = Quaternion.Slerp(a.Rotation.Value, b.Rotation.Value, Easing.Tween(0f, 1f, t, rotationEasing));
		
		float? fov = null;
		if (a.FOV != null && b.FOV != null)
			fov = Mathf.Lerp(a.FOV.Value, b.FOV.Value, Easing.Tween(0f, 1f, t, fovEasing));
		
		return new CombatCameraNode(position, rotation, fov);
	}
}
