using UnityEngine;

public partial class InteractionManager
{
	/// <summary>
	/// The object of the interface under the screen point, as the interface's camera sees it
	/// (a floating icon), or null.
	/// </summary>
	private GameObject GetGameObjectUnderPosInUICamera(Vector2 pos, out Vector3 hitPosition, Camera camera)
	{
		hitPosition = Vector3.zero;

		if (camera == null)
		{
			return null;
		}

		RaycastHit hit;
		if (Physics.Raycast(camera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0)), out hit, float.PositiveInfinity, camera.cullingMask))
		{
			hitPosition = hit.point;
			return hit.collider.gameObject;
		}

		return null;
	}
}
