// Stands in for Mesh Baker's MB_Utility: finds the mesh an object renders.
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public static class MB_Utility
	{
		/// <summary>
		/// The mesh of the object's mesh filter or skinned mesh renderer; null when it has neither.
		/// </summary>
		public static Mesh GetMesh(GameObject go)
		{
			MeshFilter filter = go.GetComponent<MeshFilter>();
			if (filter != null)
			{
				return filter.sharedMesh;
			}
			SkinnedMeshRenderer skinned = go.GetComponent<SkinnedMeshRenderer>();
			return skinned != null ? skinned.sharedMesh : null;
		}
	}
}
