/*
 * Pulses a glow on child mesh and skinned-mesh renderers whose shader name contains either glow
 * shader name. SetGlowState(true) gathers those materials and turns animation on. Each Updating
 * call then writes a sine-driven _Ratio and a fixed _GlowRatio to every gathered material.
 * SetGlowState(false) writes a zero ratio before clearing the list, because once the list is
 * emptied the materials can no longer be reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlowEffect : UpdateableActor
{

	private const string GLOW_SHADER_UNLIT = "Unlit-Transparent-Glow";
	private const string GLOW_SHADER_SOFTEDGE = "Soft Edge Lit Glow";

	private List<Material> glowMaterials;

	protected bool animate;
	protected float glowRatio = 0.7f;
	
	void UpdateMaterials()
	{
		// Collecting again replaces any earlier list, so repeated activation does not stack
		// duplicates.
		ClearGlowMaterials();
		glowMaterials = new List<Material>();
		Renderer[] allRenderers = GetComponentsInChildren<MeshRenderer>();
		if(allRenderers != null)
		{
			MeshRenderer meshRenderer;
			foreach(Renderer r in allRenderers)
			{
				meshRenderer = (MeshRenderer)r;
				// The shader test uses sharedMaterial, but the list keeps .material, Unity's
				// per-renderer instance, so the glow changes only this object's copies.
				if(meshRenderer.sharedMaterial.shader.name.Contains(GLOW_SHADER_UNLIT) || meshRenderer.sharedMaterial.shader.name.Contains(GLOW_SHADER_SOFTEDGE))
				{
					glowMaterials.Add(meshRenderer.material);
				}
			}
		}
		
		allRenderers =  GetComponentsInChildren<SkinnedMeshRenderer>();
		if(allRenderers != null)
		{
			SkinnedMeshRenderer skinnedMeshRenderer;
			foreach(Renderer r in allRenderers)
			{
				skinnedMeshRenderer = (SkinnedMeshRenderer)r;
				if(skinnedMeshRenderer.sharedMaterial.shader.name.Contains(GLOW_SHADER_UNLIT) || skinnedMeshRenderer.sharedMaterial.shader.name.Contains(GLOW_SHADER_SOFTEDGE))
				{
					glowMaterials.Add(skinnedMeshRenderer.material);
				}
			}
		}
	}
	
	private void ClearGlowMaterials()
	{
		if(glowMaterials != null)
			glowMaterials.Clear();
	}
	
	protected override void Updating()
	{
		base.Updating ();
		if(animate)
			AnimateGlow ();
	}
	
	protected void AnimateGlow()
	{
		// Sine maps into 0..1 and repeats about every 2.09 seconds (2π/3): at time 0 the ratio is
		// 0.5.
		float ratio = (Mathf.Sin(Time.time *3) + 1) / 2;;
		
		SetGlowRatio(ratio);
	}
	
	private void SetGlowRatio(float ratio)
	{
		if(glowMaterials != null)
		{
			foreach(Material m in glowMaterials)
			{
				m.SetFloat("_Ratio", ratio);
				m.SetFloat ("_GlowRatio", glowRatio);
			}
		}
	}
	
	public void SetGlowState(bool activate)
	{
		animate = activate;
		if(activate)
		{
			UpdateMaterials ();
		}
		else
		{
			// Zeroing first leaves the materials unlit before they drop out of the list.
			SetGlowRatio(0);
			ClearGlowMaterials();
		}
	}

}
