/*
 * Records the shared materials and shaders of the mesh and skinned mesh renderers under a
 * GameObject when it is constructed. Callers can then swap materials, shaders or colors on those
 * renderers and later restore the recorded state. Renderers are only gathered in the constructor,
 * so ones added afterwards are never touched. The setters work through renderer.materials, which
 * in Unity yields per-renderer instances, while the record holds the shared materials.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Calnorex.Commons.Materials
{
	public class MaterialsManager
	{
		/// <summary>
		/// GetComponentsInChildren also returns the root's own renderers and, by default, skips
		/// inactive ones.
		/// </summary>
		GameObject go;

		public MaterialsManager(GameObject go)
		{
			this.go = go;
			CacheOriginalMaterials();
		}
		
		public Dictionary<Renderer, Material[]> OriginalMaterials { get; private set; }
		public Dictionary<Renderer, List<Shader>> OriginalShaders { get; private set; }

		void CacheOriginalMaterials()
		{
			OriginalMaterials = new Dictionary<Renderer, Material[]>();
			OriginalShaders = new Dictionary<Renderer, List<Shader>>();
			
			SkinnedMeshRenderer[] skinnedMeshRenderers = go.GetComponentsInChildren<SkinnedMeshRenderer>();
			
			if (skinnedMeshRenderers != null)
			{
				foreach (SkinnedMeshRenderer meshRenderer in skinnedMeshRenderers)
				{
					// Clone copies the array so later assignments to the renderer don't alter the
					// record; the materials inside it are the same objects. Shaders are stored at
					// matching indexes so ResetMaterials can restore them by position.
					OriginalMaterials[meshRenderer] = meshRenderer.sharedMaterials.Clone() as Material[];
					OriginalShaders[meshRenderer] = GetShaders(meshRenderer.sharedMaterials);
				}
			}
			
			MeshRenderer[] renderers = go.GetComponentsInChildren<MeshRenderer>();
			
			if (renderers != null)
			{
				foreach (MeshRenderer meshRenderer in renderers)
				{
					OriginalMaterials[meshRenderer] = meshRenderer.sharedMaterials.Clone() as Material[];
					OriginalShaders[meshRenderer] = GetShaders(meshRenderer.sharedMaterials);
				}
			}
		}
		
		List<Shader> GetShaders(Material[] materials)
		{
			List<Shader> shaders = new List<Shader>();
			
			foreach (Material material in materials)
			{
				shaders.Add(material.shader);
			}
			
			return shaders;
		}
		
		/// <summary>
		/// Reassigns each recorded array, then optionally puts back each material's shader by
		/// index. Destroyed renderers compare equal to null in Unity and are skipped. This assumes
		/// the renderer still has as many material slots as were recorded.
		/// </summary>
		public void ResetMaterials(bool resetShaders = true)
		{
			foreach (KeyValuePair<Renderer, Material[]> pair in OriginalMaterials)
			{
				if (pair.Key != null)
				{
					pair.Key.materials = pair.Value;
					if (resetShaders)
					{
						for (int i = 0; i < pair.Key.materials.Length; i++)
						{
							Material material = pair.Key.materials[i];
							material.shader = OriginalShaders[pair.Key][i];
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Every slot on every renderer gets the same material, and the slot count stays the same.
		/// </summary>
		public void SetMaterials(Material newMaterial)
		{
			foreach (Renderer renderer in OriginalMaterials.Keys)
			{
				if (renderer != null)
				{
					Material[] materials = renderer.materials;
					for (int i = 0; i < materials.Length; i++)
					{
						materials[i] = newMaterial;
					}
					renderer.materials = materials;
				}
			}
		}
		
		/// <summary>
		/// Throws before any renderer is changed if the shader cannot be found.
		/// </summary>
		public void SetShaders(string name)
		{
			Shader shader = Shader.Find(name);
			
			if (shader == null)
			{
				throw new Exception("MaterialsManager::SetShaders Error> Can't find shader with name: " + name);
			}
			
			SetShaders(shader);
		}
		
		public void SetShaders(Shader shader)
		{
			foreach (Renderer renderer in OriginalMaterials.Keys)
			{
				if (renderer != null)
				{
					foreach (Material material in renderer.materials)
					{
						material.shader = shader;
					}
				}
			}
		}
		
		/// <summary>
		/// "_Color" is the main color property name used by Unity's standard shaders.
		/// </summary>
		public void SetMaterialsColor(Color color)
		{
			SetMaterialsColor("_Color", color);
		}
		
		public void SetMaterialsColor(string propertyName, Color color)
		{
			foreach (Renderer renderer in OriginalMaterials.Keys)
			{
				if (renderer != null)
				{
					foreach (Material material in renderer.materials)
					{
						material.SetColor(propertyName, color);
					}
				}
			}
		}
	}
}
