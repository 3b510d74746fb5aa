/*
 * Shows a floating combat number above a world point, taking its instance from the combat prefab
 * pool and returning it there. Create fills in value, critical flag and damage type, then anchors
 * the widget to a new GameObject one unit above the point. Reset then hides every part, waits for
 * base initialization, fills in the localized text and icons, and restarts the fade. Updating
 * fades the number in and then releases it back to the pool once Delay has passed, and Removing
 * destroys the anchor.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.View.Skin;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Unity;

public class HPDamage : AnchoredWidget
{
	private const float OFFSET_Y = 1f;

	public GameObject HealIconHolder;
	public GameObject CriticalIconHolder;
	public GameObject ElementsHolder;
	public UISprite ElementIcon;
	public UIGrid Grid;
	public GameObject DamageTypeContainer;
	public GameObject BackDamage;
	public GameObject BackHeal;
	public GameObject TxtContainer;
	public LocaleFiller Localization;
	
	private AnimatedAlphaRecursive alphaManager;
	private float Delay = 1.5f;
	private int value;
	private ColorName color;
	private bool critical;
	private DamageType damageType;
	private bool showDamageTypeName;
	private float startTime;
	private Vector3 startPosition;
	private Transform positionAnchor;
	private bool ready = false;
	
	public static HPDamage Create(Vector3 position, Vector3 offset, int value, bool critical, DamageType damageType, bool showDamageTypeName)
	{
		GameObject HPDamageGO = PrefabsPoolManager.Instance.GetPrefabInstance("Combat", "GamePrefabs/UI/Combat/HPDamage", true);
		LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
		UnityUtils.AttachToParent(HPDamageGO.transform, layerManager.tooltipsPanel.transform);
		HPDamage hpDamage = HPDamageGO.GetComponent<HPDamage>();
		hpDamage.value = value;
		
		hpDamage.critical = critical;
		hpDamage.damageType = damageType;
		// The damage-type name is shown only when the type is not None.
		hpDamage.showDamageTypeName = showDamageTypeName && damageType != DamageType.None;

		hpDamage.LocalPosition = offset;
		hpDamage.CreatePositionAnchor(position);
		hpDamage.Reset();
		
		return hpDamage;
	}

	protected override void Init()
	{
		base.Init();
		Reset();
	}

	private void CreatePositionAnchor(Vector3 position)
	{
		// Lifts the anchor one unit above the given point, and any earlier anchor is destroyed
		// first.
		position.y += OFFSET_Y;

		RemovePositionAnchor();
		positionAnchor = new GameObject("HPDamageAnchor").transform;
		positionAnchor.position = position;
		Anchor = positionAnchor;
	}

	private void Reset()
	{
		StartCoroutine(WaitAndReset());
	}

	/// <summary>
	/// Hiding everything first keeps a reused pooled instance from showing old content before base
	/// initialization completes.
	/// </summary>
	private IEnumerator WaitAndReset()
	{
		ready = false;

		TxtContainer.SetActive(false);
		DamageTypeContainer.SetActive(false);
		BackDamage.SetActive(false);
		BackHeal.SetActive(false);
		CriticalIconHolder.SetActive(false);
		HealIconHolder.SetActive(false);
		ElementsHolder.SetActive(false);

        while (! initialized) { yield return null; }
		startTime = Time.time;
		
		UpdateLocalization();

		TxtContainer.SetActive(true);
		DamageTypeContainer.SetActive(this.showDamageTypeName);
		// A positive value is damage. Zero or a negative value uses the heal background, but the
		// heal icon appears only below zero.
		BackDamage.SetActive(value > 0);
		BackHeal.SetActive(value <= 0);
		CriticalIconHolder.SetActive(critical);
		HealIconHolder.SetActive(value < 0);
		
		CombatViewSettings combatViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
		StatusTypeViewDefinition statusTypeView = combatViewSettings.GetStatusType(damageType);
		ElementsHolder.SetActive(statusTypeView.ShowDamage);
		if (statusTypeView.ShowDamage)
		{
			ElementIcon.spriteName = statusTypeView.IconName;
			ElementIcon.MakePixelPerfect();
		}
		
		Grid.Reposition();
		
		if (alphaManager == null)
		{
			alphaManager = gameObject.AddComponent<AnimatedAlphaRecursive>();
			alphaManager.includeInactive = true;
		}

		alphaManager.alpha = 1f;
		ready = true;
	}

	private void UpdateLocalization()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// Damage 12 shows "-12", healing -5 shows "+5", and 0 shows "+0".
		parameters.Add("value", (value <= 0 ? "+" : "-") + Mathf.Abs(value));
		if (showDamageTypeName)
		{
			parameters.Add("damageType", this.damageType.ToString());
		}
		Localization.Refresh(parameters);
	}

	protected override void Updating()
	{
		base.Updating();
		
		if (ready)
		{
			float runTime = Time.time - startTime;
			
			if(runTime < Delay)
			{
				float ratio = Mathf.Clamp01(runTime / Delay);

				// During the first half of Delay, alpha rises along 1 - 4(r - 0.5)^2 from 0 to 1
				// and then holds at 1. At 0.375s, r = 0.25 gives alpha 0.75.
				alphaManager.alpha = ratio < 0.5f ? 1f - 4f * (ratio - 0.5f)*(ratio - 0.5f) : 1f;
			}
			else
			{
				ready = false;
				// The instance returns to the combat pool after 1.5s, and ready is cleared first
				// so this happens only once.
				PrefabsPoolManager.Instance.ReleasePrefabInstance("Combat", gameObject);
			}
		}
	}

	protected override void Removing()
	{
		base.Removing();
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
