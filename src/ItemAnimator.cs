/*
 * Drives an item's Animator through an integer "state" parameter and pulses a glow while the item
 * is ready. Dragging sets state 1 and ending the drag sets 0. Upgraded and UnitEntry set 2 and 3,
 * then a coroutine returns the Animator to 0 after half a second. Every state method first creates
 * the Animator if it is missing. StartReady and EndReady collect and release glow materials in the
 * same way as GlowEffect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemAnimator : DefaultItemAnimator {
	private const string GLOW_SHADER_UNLIT = "Unlit-Transparent-Glow";
	private const string GLOW_SHADER_SOFTEDGE = "Soft Edge Lit Glow";

	protected bool showGlow;
	private List<Material> glowMaterials;
	protected float glowRatio = 0.7f;
	
	/// <summary>
	/// Only stores the target and path; the Animator itself is created later through
	/// TestCreateAnimator.
	/// </summary>
	public override void Setup(GameObject animationTarget, string animationPath)
	{
		this.animationTarget = animationTarget;
		this.animationPath = animationPath;
	}
	
	protected override void Init(){
		base.Init();
		TestCreateAnimator();
	}
	
	public void TestCreateAnimator(){
		if(animator == null){
			CreateAnimator();
		}
	}
	
	public override void Upgraded()
	{
		TestCreateAnimator();
		animator.enabled = true;
		state = 2;
		animator.SetInteger("state", state);
		// The coroutine is started by name, so renaming ChangeStateNextFrame would break this call
		// with no compile error.
		StartCoroutine("ChangeStateNextFrame", 0);
	}
	
	public override void UnitEntry()
	{
		TestCreateAnimator();
		animator.enabled = true;
		state = 3;
		animator.SetInteger("state", state);
		StartCoroutine("ChangeStateNextFrame", 0);
	}
	
	private IEnumerator ChangeStateNextFrame(int state)
	{
		// Waits half a second, despite the method's name, then writes 0 to the Animator parameter.
		yield return new WaitForSeconds(.5f);
		state = 0;
		animator.SetInteger("state", state);
	}

	public override void StartDrag () {
		TestCreateAnimator();
		animator.enabled = true;
		state = 1;
		animator.SetInteger("state", state);
	}

	public override void EndDrag () {
		TestCreateAnimator();
		state = 0;
		animator.SetInteger("state", state);
	}

	public override void StartReady () {
		showGlow = true;
		UpdateMaterials ();
	}

	public override void EndReady () {
		showGlow = false;
		// Clears the ratio while the materials are still listed, so they are left unlit.
		SetGlowRatio(0);
		ClearGlowMaterials ();
	}

	void UpdateMaterials()  {
		ClearGlowMaterials();
		glowMaterials = new List<Material>();
		Renderer[] allRenderers = GetComponentsInChildren<MeshRenderer>();
		if(allRenderers != null)
		{
			MeshRenderer meshRenderer;
			foreach(Renderer r in allRenderers)
			{
				meshRenderer = (MeshRenderer)r;
				// Checks the shared material's shader but stores the instanced .material, so only
				// this item's copies are changed.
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
		// The glow is recalculated only while showGlow is set between StartReady and EndReady.
		if(showGlow)
			OnReady();
	}

	protected override void OnReady()
	{
		// Same 0..1 sine pulse as GlowEffect, with a period of about 2.09 seconds.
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
}
