using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.Tasks
{
	/// <summary>
	/// Draws the paths that characters walk in the editor's scene view, for development.
	/// </summary>
	public static class DevelopGrid
	{
		public static void AddPath(List<Vector3> path)
		{
			for (int i = 1; i < path.Count; i++)
			{
				Debug.DrawLine(path[i - 1], path[i], Color.green);
			}
		}
	}
}
