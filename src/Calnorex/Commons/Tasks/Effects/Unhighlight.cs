/*
 * Puts back the materials that Highlight recorded. For each renderer under the object that has an
 * entry in the materials map, the original material goes back in and the tinted copy is destroyed
 * after 5 seconds. Renderers without an entry are skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Effects
{

	public class Unhighlight : AbstractTask
	{
		
		private GameObject go;
		private Dictionary<Renderer, Material> materials;

		public Unhighlight(GameObject go)
		{
			// No materials are handed to this constructor, so the renderers are left as they are.
			this.Require("go" + go.GetInstanceID().ToString());
			this.go = go;
			this.materials = new Dictionary<Renderer, Material>();
		}

		public Unhighlight(TaskParameterList parameters)
		{
			go = parameters.GetParameterValue<GameObject>("gameObject");
			// Expects the dictionary that Highlight stored under "materials".
			materials = parameters.GetParameterValue<Dictionary<Renderer, Material>>("materials");
		}
		
		private void RestoreMaterials(Transform root)
		{
			Renderer[] renderers = root.GetComponentsInChildren<Renderer>();
			Material actualMaterial = null;
			if (renderers != null)
			{
				Material originalMaterial;
				foreach (Renderer renderer in renderers)
				{
					
					// Renderers added after highlighting, or never tinted, have no entry and keep
					// their current material.
					if (! materials.TryGetValue(renderer, out originalMaterial))
					{
						continue;
					}
					actualMaterial = renderer.material;
					renderer.material = originalMaterial;
					// The tinted copy is destroyed with a 5-second delay rather than at once.
					UnityEngine.Object.Destroy(actualMaterial, 5.0f);
				}
			}
		}

		public override IEnumerator Update()
		{
			if (go != null)
			{
				// Waits one frame only when the object exists; a null object succeeds at once.
				yield return null;
				RestoreMaterials(go.transform);
			}
			Success();
		}
		
	}

}
