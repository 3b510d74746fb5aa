/*
 * Shows a pooled floating label with a skill name, an immunity marker or an evasion marker above a
 * combat position for Delay seconds. Create takes an instance from the "Combat" pool, parents it,
 * places a new anchor one unit above the given position and starts a reset coroutine. Once the
 * widget is initialized, that coroutine shows one container and records the start time. Updating
 * counts from that time, and when Delay has passed it invokes the completion callback and returns
 * the object to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Utils = Calnorex.Commons.Utils;

public class SkillUI : AnchoredWidget
{
	public GameObject SkillNameContainer;
	public GameObject ImmunityContainer;
	public GameObject EvasionContainer;
	public LocaleFiller Localization;

	/// <summary>
	/// Seconds, measured with Time.time from the moment the reset coroutine finishes.
	/// </summary>
	public float Delay = 2.2f;
	private const float OFFSET_Y = 1f;

	private string sourceName;
	private string skillName;
	private bool immunity;
	private bool evasion;
	private float startTime;
	private Vector3 startPosition;

	private Transform positionAnchor;

	private Action<SkillUI> OnComplete;

	private bool ready;

	public static SkillUI Create(
		Vector3 position, 
		Vector3 offset, 
		string sourceName, 
		string skillName, 
		bool immunity, 
		bool evasion, 
		Action<SkillUI> onComplete)
	{
		GameObject balloonGo = PrefabsPoolManager.Instance.GetPrefabInstance("Combat", "GamePrefabs/UI/Combat/Skill");

		LayerManager mgr = CameraControllerProxy.Instance.GetLayerManager();
		Utils.Unity.UnityUtils.AttachToParent(balloonGo.transform, mgr.tooltipsPanel.transform);

		SkillUI ret = balloonGo.GetComponent<SkillUI>();
		ret.sourceName = sourceName;
		ret.skillName = skillName;
		ret.immunity = immunity;
		ret.evasion = evasion;
		ret.LocalPosition = offset;
		ret.CreatePositionAnchor(position);
		ret.OnComplete = onComplete;
		ret.Reset();
		return ret;
	}

	protected override void Init()
	{
		base.Init();
		// Reset runs both from Create and here. Each run hides all containers and waits for
		// initialized before showing any of them again.
		Reset();
	}

	private void CreatePositionAnchor(Vector3 position)
	{
		position.y += OFFSET_Y;

		// Any anchor left from earlier use of this instance is destroyed before the new one is
		// made.
		RemovePositionAnchor();

		positionAnchor = new GameObject("SkillUIAnchor").transform;
		positionAnchor.position = position;
		Anchor = positionAnchor;
	}

	private void Reset()
	{
		StartCoroutine(WaitAndReset());
	}

	private IEnumerator WaitAndReset()
	{
		ready = false;

		SkillNameContainer.SetActive(false);
		ImmunityContainer.SetActive(false);
		EvasionContainer.SetActive(false);

		while (!initialized) 
		{
			yield return null;
		}

		startTime = Time.time;

		UpdateLocalization();

		// Neither flag shows the skill name, immunity alone shows the immunity marker, and evasion
		// alone shows the evasion marker. When both flags are set, no container is shown.
		SkillNameContainer.SetActive(!immunity && !evasion);
		ImmunityContainer.SetActive(immunity && !evasion);
		EvasionContainer.SetActive(!immunity && evasion);

		ready = true;
	}

	private void UpdateLocalization()
	{
		Dictionary<string, object> tokens = new Dictionary<string, object>();
		tokens.Add("sourceName", sourceName);
		tokens.Add("skillName", skillName);
		Localization.Refresh(tokens);
	}

	protected override void Updating()
	{
		base.Updating();
		if (ready)
		{
			float time = Time.time - startTime;
			if (time >= Delay)
			{
				// Cleared first so the callback and the pool release happen only once per run.
				ready = false;

				if (OnComplete != null) OnComplete(this);

				PrefabsPoolManager.Instance.ReleasePrefabInstance("Combat", gameObject);
			}
		}
	}

	protected override void Removing()
	{
		base.Removing();

		// The anchor is a separate GameObject, so it is destroyed here along with the widget.
		RemovePositionAnchor();
	}

	private void RemovePositionAnchor()
	{
		if (positionAnchor != null)
		{
			GameObject.Destroy(positionAnchor.gameObject);
		}
	}
}
