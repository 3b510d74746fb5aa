using System.Collections.Generic;

using UnityEngine;

namespace Calnorex.Game.Tasks.Combat {
	/// <summary>
	/// A Catmull-Rom curve through control points: it passes through every point, with the
	/// tangent at each point parallel to the line between its neighbours.
	/// </summary>
	public static class CatmullRomSpline {

		/// <summary>
		/// The curve as points: slices points for each stretch between two control points, the
		/// last control point closing the curve. The ends take their missing neighbour from the end
		/// point itself, or, when loop is set, from the other end, and the curve returns to the
		/// first point.
		/// </summary>
		public static IEnumerable<Vector3> NewCatmullRom(Vector3[] points, int slices, bool loop) {
			if (points.Length < 2) {
				foreach (Vector3 point in points) {
					yield return point;
				}
				yield break;
			}

			int stretches = loop ? points.Length : points.Length - 1;
			for (int i = 0; i < stretches; i++) {
				Vector3 p0 = GetPoint(points, i - 1, loop);
				Vector3 p1 = GetPoint(points, i, loop);
				Vector3 p2 = GetPoint(points, i + 1, loop);
				Vector3 p3 = GetPoint(points, i + 2, loop);
				for (int slice = 0; slice < slices; slice++) {
					yield return Interpolate(p0, p1, p2, p3, (float)slice / slices);
				}
			}
			yield return loop ? points[0] : points[points.Length - 1];
		}

		private static Vector3 GetPoint(Vector3[] points, int index, bool loop) {
			if (loop) {
				return points[(index + points.Length) % points.Length];
			}
			return points[Mathf.Clamp(index, 0, points.Length - 1)];
		}

		private static Vector3 Interpolate(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
			float t2 = t * t;
			float t3 = t2 * t;
			return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
		}
	}
}
