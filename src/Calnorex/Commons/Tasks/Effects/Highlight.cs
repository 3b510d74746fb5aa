/*
 * Tints every renderer under a GameObject. Each renderer gets a copy of its material that uses an
 * unlit fade shader and the tint color, which defaults to mid grey. The original materials are
 * kept in a dictionary keyed by renderer. That dictionary is published on the task status as the
 * "materials" parameter, which Unhighlight's parameter constructor reads to put them back.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Effects
{
	public class Highlight : AbstractTask
	{
		
		private GameObject go;
		private Color tintColor;
		private TaskParameterList parameters;
		private Dictionary<Renderer, Material> oldMaterials;
		/// <summary>
		/// Only this constructor calls Require, with a key built from the object's instance ID.
		/// </summary>
		public Highlight(GameObject go) : this(go, new Color(0.5f, 0.5f, 0.5f, 1f))
		{
			this.Require("go" + go.GetInstanceID().ToString());
		}

		public Highlight(GameObject go, Color tintColor)
		{
			this.go = go;
			this.tintColor = tintColor;
		}

		/// <summary>
		/// These parameters are later reused as the status parameters, so the "materials" entry is
		/// added alongside "gameObject".
		/// </summary>
		public Highlight(TaskParameterList parameters)
		{
			this.parameters = parameters;
			go = parameters.GetParameterValue<GameObject>("gameObject");
			tintColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		}

		private void TintMaterials(Transform root, Color newColor)
		{
			// A new dictionary is made on each call, so only the latest originals are recorded.
			oldMaterials = new Dictionary<Renderer, Material>();
			Renderer[] renderers = root.GetComponentsInChildren<Renderer>();
			if (renderers != null)
			{
				foreach (Renderer renderer in renderers)
				{
					oldMaterials[renderer] = renderer.material;
					Material newMaterial = new Material(renderer.material);
					renderer.material = newMaterial;
					newMaterial.shader = Shader.Find("Unlit/UnlitAlphaWithFade");
					newMaterial.color = newColor;
				}
			}
			// With no parameter list given, a fresh empty one is set so the "materials" entry
			// still has a home.
			if (this.parameters != null)
			{
				this.status.SetParameters(this.parameters);
			}
			else
			{
				this.status.SetParameters(new TaskParameterList());
			}
			this.status.Parameters.AddParameter(new TaskParameter("materials", oldMaterials));
		}

		public override IEnumerator Update()
		{
			// Waits one frame before tinting; if the object is null, the task succeeds without
			// changing anything.
			yield return null;
			if (go != null)
			{
				TintMaterials(go.transform, tintColor);
			}
			Success();
		}
		
	}

}
