/*
 * Gives a transform's current world position plus an offset in screen pixels through the given
 * camera, re-reading the position on every call.
 */
using UnityEngine;

public class TransformTargetable : IScreenTargetable
{
	private Transform transform;
	private Camera camera;

	public TransformTargetable(Transform transform, Camera camera)
	{
		this.transform = transform;
		this.camera = camera;
	}
	
	public Vector2 GetScreenPosition(Vector3 offset)
	{
		return camera.WorldToScreenPoint(transform.position + offset);
	}
}
