// Stands in for Mesh Baker's MB3_MeshCombiner: the bounds of a skinned mesh taken from where its bones are.
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public class MB3_MeshCombiner
	{
		/// <summary>
		/// Sets the renderer's local bounds to the box around its bones; no bones leave them as they are.
		/// </summary>
		public static void UpdateSkinnedMeshApproximateBoundsFromBonesStatic(Transform[] bones, SkinnedMeshRenderer smr)
		{
			if (bones.Length == 0)
			{
				return;
			}
			Bounds bounds = new Bounds(smr.transform.InverseTransformPoint(bones[0].position), Vector3.zero);
			for (int i = 1; i < bones.Length; i++)
			{
				bounds.Encapsulate(smr.transform.InverseTransformPoint(bones[i].position));
			}
			smr.localBounds = bounds;
		}
	}
}
