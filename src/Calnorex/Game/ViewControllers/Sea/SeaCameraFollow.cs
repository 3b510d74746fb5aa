using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.ViewControllers.Sea
{
	/// <summary>
	/// The sea combat's camera: it keeps its targets (the two ships) in view, from above along its
	/// own forward, far enough back for both to fit. While kinematic it stays where the code puts
	/// it (the intro, the ending orbit).
	/// </summary>
	public class SeaCameraFollow : Actor, ICameraController
	{
		/// <summary>
		/// How quickly the camera catches up with where it should be, and the room left around the
		/// targets.
		/// </summary>
		private const float FollowSpeed = 2f;
		private const float Margin = 20f;

		public Transform[] targets;

		private readonly Stack<KeyValuePair<Vector3, Quaternion>> saved = new Stack<KeyValuePair<Vector3, Quaternion>>();

		public SeaCameraFollow()
		{
			MinZoom = 30f;
			MaxZoom = 120f;
		}

		public override bool RequiresContext
		{
			get { return false; }
		}

		public bool IsKinematic { get; set; }

		public float MinZoom { get; set; }

		public float MaxZoom { get; set; }

		public Camera GetCamera()
		{
			return GetComponent<Camera>();
		}

		public Vector3 GetScreenPosition(Vector3 worldPos)
		{
			return GetCamera().WorldToScreenPoint(worldPos);
		}

		/// <summary>
		/// How far back the camera is, from 0 at its nearest to 1 at its farthest.
		/// </summary>
		public float GetCurrentLinearZoom()
		{
			Vector3 point;
			float zoom;
			GetCameraPosition(out point, out zoom);
			return Mathf.Clamp01((zoom - MinZoom) / (MaxZoom - MinZoom));
		}

		/// <summary>
		/// The point between the targets, and how far back along its forward the camera must stand
		/// to see them all; with no targets, where the camera looks now.
		/// </summary>
		public void GetCameraPosition(out Vector3 position, out float zoom)
		{
			if (targets == null || targets.Length == 0)
			{
				position = transform.position + transform.forward * MinZoom;
				zoom = MinZoom;
				return;
			}
			Bounds bounds = new Bounds(targets[0].position, Vector3.zero);
			foreach (Transform target in targets)
			{
				bounds.Encapsulate(target.position);
			}
			position = bounds.center;
			zoom = Mathf.Clamp(bounds.size.magnitude + Margin, MinZoom, MaxZoom);
		}

		/// <summary>
		/// Keeps the camera's place and facing, to go back to with PopTransform.
		/// </summary>
		public void PushTransform()
		{
			saved.Push(new KeyValuePair<Vector3, Quaternion>(transform.position, transform.rotation));
		}

		public void PopTransform()
		{
			if (saved.Count > 0)
			{
				KeyValuePair<Vector3, Quaternion> last = saved.Pop();
				transform.position = last.Key;
				transform.rotation = last.Value;
			}
		}

		/// <summary>
		/// Takes the camera to the place, facing and field of view given, over the seconds given.
		/// </summary>
		public IEnumerator LerpTo(Vector3 position, Vector3 forward, float fieldOfView, float duration)
		{
			Camera camera = GetCamera();
			Vector3 fromPosition = transform.position;
			Quaternion fromRotation = transform.rotation;
			Quaternion toRotation = Quaternion.LookRotation(forward);
			float fromFieldOfView = camera.fieldOfView;
			for (float time = 0f; time < duration; time += Time.deltaTime)
			{
				float t = time / duration;
				t = t * t * (3f - 2f * t);
				transform.position = Vector3.Lerp(fromPosition, position, t);
				transform.rotation = Quaternion.Slerp(fromRotation, toRotation, t);
				camera.fieldOfView = Mathf.Lerp(fromFieldOfView, fieldOfView, t);
				yield return null;
			}
			transform.position = position;
			transform.rotation = toRotation;
			camera.fieldOfView = fieldOfView;
		}

		/// <summary>
		/// Circles the point, looking at it, at the degrees a second given, until stopped.
		/// </summary>
		public IEnumerator RotateAround(Vector3 center, float speed)
		{
			while (true)
			{
				transform.position = center + Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.up) * (transform.position - center);
				transform.LookAt(center);
				yield return null;
			}
		}

		private void LateUpdate()
		{
			if (IsKinematic || targets == null || targets.Length == 0)
			{
				return;
			}
			Vector3 point;
			float zoom;
			GetCameraPosition(out point, out zoom);
			Vector3 position = point - transform.forward * zoom;
			transform.position = Vector3.Lerp(transform.position, position, Mathf.Clamp01(FollowSpeed * Time.deltaTime));
		}
	}
}
