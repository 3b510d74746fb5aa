using UnityEngine;

namespace Calnorex.Commons.Utils.Unity.Extensions
{
	/// <summary>
	/// Comparisons of positions that tolerate the rounding of float steps.
	/// </summary>
	public static class Vector3Extensions
	{
		/// <summary>
		/// True when each coordinate of a matches that of b within Mathf.Approximately's tolerance.
		/// </summary>
		public static bool Approximately(this Vector3 a, Vector3 b)
		{
			return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
		}
	}
}
