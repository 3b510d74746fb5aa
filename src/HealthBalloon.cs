/*
 * Shows a floating health balloon over a combat squad, anchored to a transform and parented under
 * the layer manager's tooltips panel. Create fills the fields before the base widget initializes.
 * Init then reads the view settings, builds the status list and applies the stored visibility,
 * health, category and modifier. After that, each property setter pushes its change straight to
 * the sprites. UpdateStatuses rebuilds the status icon grid and starts a coroutine that
 * repositions the grid once the new icons report they are initialized. Removing unregisters the
 * tutorial interaction filter and stops any pending reposition coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Units.Statuses;
using Definitions = Calnorex.Game.Models.Combat.Definitions;
using Injection = Calnorex.Commons.Injection;

public class HealthBalloon : AnchoredWidget
{
	public GameObject Container;
	public UIInteractionFilter InteractionFilter;
	public UISprite GreenBar;
	public UISprite YellowBar;
	public UISprite RedBar;

	public GameObject StarsBack;
	public UIGrid StatusGrid;

	public GameObject CategoryHolder;
	public UISprite CategoryIcon;
	public GameObject ElementHolder;
	public UISprite ElementIcon;

	public GameObject PositiveModifier;
	public GameObject NegativeModifier;

	public UIGrid InfoGrid;
	public LocaleFiller Localization;

	[HideInInspector] public int Level;
	[HideInInspector] public int MaxLevel;
	[HideInInspector] public int MaxHealth;
	/// <summary>
	/// Backing field for Health. The setter redraws only after Init, so values set earlier are just
	/// stored until Init calls UpdateHealth.
	/// </summary>
	private int health;

	public static readonly Vector3 DEFAULT_OFFSET = new Vector3(0, 2.5f, 0);

	/// <summary>
	/// Holds the visibility passed to Create until Init applies it through Visible. UpdateVisible
	/// activates the container and may start a coroutine that reads statusItems.
	/// </summary>
	private bool initialVisible;
	private bool visible;

	private CombatViewSettings combatViewSettings;
	private ViewSettings viewSettings;

	private CombatSquadView squadView;
	public static HealthBalloon Create(Transform anchor, Vector3 offset, CombatSquadView squadView, int level, int maxLevel,
		int maxHP, bool visible)
	{
		GameObject balloonGo = UnityUtils.LoadPrefab("GamePrefabs/UI/Combat/HealthBalloon");

		LayerManager mgr = CameraControllerProxy.Instance.GetLayerManager();
		UnityUtils.AttachToParent(balloonGo.transform, mgr.tooltipsPanel.transform);

		HealthBalloon ret = balloonGo.GetComponent<HealthBalloon>();
		ret.squadView = squadView;
		ret.Level = level;
		ret.MaxLevel = maxLevel;
		ret.health = maxHP;
		ret.MaxHealth = ret.Health = maxHP;
		ret.initialVisible = visible;
		ret.Anchor = anchor;
		ret.LocalPosition = offset;
		// These setters run their Update methods at once, so the category and element holders and
		// both modifier markers start hidden before Init.
		ret.CategoryVisible = false;
		ret.ModifierPositive = null;
		return ret;
	}

	public int Health
	{
		get { return health; }
		set 
		{
			health = value;
			if (initialized) UpdateHealth();
		}
	}

	public bool Visible
	{
		get { return visible; }
		set 
		{
			visible = value;
			UpdateVisible();
		}
	}

	/// <summary>
	/// Looked up by name in the injection context on every read; the result is not cached.
	/// </summary>
	private CombatManager CombatManager
	{
		get { return Injection.Context.Instance.GetObject<CombatManager>("combatManager"); }
	}

	protected override void Init()
	{
		base.Init();

		combatViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
		viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();

		// Must be created before Visible is assigned. A started coroutine runs up to its first
		// yield right away, and WaitToRepositionGrid copies statusItems in that step.
		statusItems = new List<HealthBalloonStatusItem>();

		Visible = initialVisible;

		UpdateHealth();
		UpdateCategory();
		UpdateModifier();
	}

	public void AddInteractionFilter(UnitTeam side, string id)
	{
		AddInteractionFilter(side.ToString(), id);
	}

	public void AddInteractionFilter(string side, string id)
	{
		// For example, side "Player" and id "3" give the original id followed by "-sidePlayer3".
		// Removing unregisters whatever id is stored here at that time.
		InteractionFilter.interactionId = InteractionFilter.InteractionIdOrig + "-side" + side + id;
		TutorialUIInteractionController tutorialUIInteractionController = Injection.Context.Instance.GetObject
			<TutorialUIInteractionController>("tutorialUIInteractionController");
		tutorialUIInteractionController.AddFilter(InteractionFilter.interactionId, InteractionFilter);
	}

	public void UpdateInfo(int maxHP, ModifierType category, ModifierType element)
	{
		health = maxHP;
		MaxHealth = Health = maxHP;
		Category = category;
		Element = element;

		UpdateHealth();
		UpdateCategory();
	}

	private void UpdateHealth()
	{
		// Integer values are cast so the ratio is fractional: 45 of 100 gives 0.45, which shows
		// only the yellow bar. If MaxHealth is 0, float division gives NaN or infinity instead of
		// throwing. With NaN every comparison below is false, so no bar is shown.
		float pct = (float) health/(float) MaxHealth;

		GreenBar.fillAmount = RedBar.fillAmount = YellowBar.fillAmount = pct;

		// The bands are green at 0.6 and above, yellow from 0.3 up to 0.6, and red below 0.3.
		// Exactly one bar is active for any finite ratio.
		GreenBar.gameObject.SetActive(pct >= 0.6f);
		YellowBar.gameObject.SetActive(pct >= 0.3f && pct < 0.6f);
		RedBar.gameObject.SetActive(pct < 0.3f);

		// The "health" token fills the localized text with the current value.
		Dictionary<string, object> tokens = new Dictionary<string, object>();
		tokens.Add("health", health.ToString());
		Localization.Refresh(tokens);
	}

	public bool CategoryVisible
	{
		get { return categoryVisible; }
		set 
		{
			categoryVisible = value;
			UpdateCategory();
		}
	}

	private bool HasCategory
	{
		get { return category != null; }
	}

	public ModifierType Category
	{
		get { return category; }
		set 
		{
			category = value;
			UpdateCategory();
		}
	}

	private bool HasElement
	{
		get { return element != null; }
	}

	public ModifierType Element
	{
		get { return element; }
		set 
		{
			element = value;
			UpdateCategory();
		}
	}

	/// <summary>
	/// Icons use the sprite name "&lt;Name&gt;Icon". A holder is shown only when categoryVisible is
	/// true and its type is non-null, and the grid is then re-laid out for the holders left
	/// visible.
	/// </summary>
	private void UpdateCategory()
	{
		if (categoryVisible && HasCategory)
		{
			CategoryIcon.spriteName = category.Name + "Icon";
			CategoryIcon.MakePixelPerfect();
		}
		CategoryHolder.SetActive(categoryVisible && HasCategory);

		if (categoryVisible && HasElement)
		{
			ElementIcon.spriteName = element.Name + "Icon";
			ElementIcon.MakePixelPerfect();
		}
		ElementHolder.SetActive(categoryVisible && HasElement);

		RepositionInfoGrid();
	}

	/// <summary>
	/// Tri-state value: null hides both markers, true shows the positive one, and false shows the
	/// negative one.
	/// </summary>
	public bool? ModifierPositive
	{
		get { return modifierPositive; }
		set 
		{
			modifierPositive = value;
			UpdateModifier();
		}
	}

	private void UpdateModifier()
	{
		PositiveModifier.SetActive(modifierPositive.HasValue && modifierPositive.Value);
		NegativeModifier.SetActive(modifierPositive.HasValue && !modifierPositive.Value);
	}

	private void RepositionInfoGrid()
	{
		// Reposition is skipped, not deferred, while the balloon is inactive.
		if (gameObject.activeInHierarchy)
		{
			InfoGrid.Reposition();
		}
	}

	private bool categoryVisible;
	private ModifierType category;
	private ModifierType element;
	private bool? modifierPositive;

	public void UpdateVisible()
	{
		// Without a squad view, only the visible flag counts. With one, the squad must also be in
		// combat position and not showing its skill label.
		bool show = visible && (squadView != null ? (squadView.Squad.InCombatPosition && !squadView.ShowingSkillLabel) : true);
		Container.SetActive(show);

		RepositionStatusGrid();
	}

	private void RepositionStatusGrid()
	{
		// StartCoroutine cannot run on an inactive object, so this call is skipped in that case.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(WaitToRepositionGrid());
		}
	}

	/// <summary>
	/// The grid is repositioned once now, then the coroutine waits frame by frame until each item
	/// in a snapshot is Initialized, checking them in order. It repositions again once the snapshot
	/// is empty. The snapshot keeps the loop unaffected if statusItems is rebuilt meanwhile.
	/// </summary>
	private IEnumerator WaitToRepositionGrid()
	{
		StatusGrid.Reposition();

		List<HealthBalloonStatusItem> initializingItems = new List<HealthBalloonStatusItem>(statusItems);

		while (initializingItems.Count > 0)
		{
			if (initializingItems[0].Initialized)
			{
				initializingItems.RemoveAt(0);
			}
			yield return null;
		}

		StatusGrid.Reposition();
	}

	private List<HealthBalloonStatusItem> statusItems;
	public void UpdateStatuses(List<Status> statuses)
	{
		// Every existing icon is removed from the list, the grid and the scene first. This means
		// the checks below only see icons added during this call.
		while (statusItems.Count > 0)
		{
			HealthBalloonStatusItem item = statusItems[0];
			statusItems.Remove(item);
			StatusGrid.RemoveChild(item.transform);
			item.Remove();
		}
			
		foreach (Status status in statuses)
		{
			// A view already shown is skipped, so each status type view gets at most one icon. For
			// example, two statuses that both carry the same buff type produce one icon, which is
			// tied to the first status.
			if (!HasStatus(status))
			{
				foreach (string statusTypeId in status.BuffTypes)
				{
					Definitions.StatusTypeViewDefinition statusTypeView = combatViewSettings.GetStatusType(statusTypeId);
					if (statusTypeView.ShowStatus && !HasDamageType(statusTypeView))
					{
						statusItems.Add(CreateStatusItem(status, statusTypeView));
					}
				}

				// Damage types from the status definition are resolved through the same settings
				// lookup as the buff type ids.
				foreach (DamageType damageType in status.Definition.DamageTypes)
				{
					Definitions.StatusTypeViewDefinition damageTypeView = combatViewSettings.GetStatusType(damageType);
					if (damageTypeView.ShowStatus && !HasDamageType(damageTypeView))
					{
						statusItems.Add(CreateStatusItem(status, damageTypeView));
					}
				}
			}
		}

		RepositionStatusGrid();
	}

	private bool HasStatus(Status status)
	{
		foreach (HealthBalloonStatusItem damageTypeItem in statusItems)
		{
			if (damageTypeItem.Status == status) return true;
		}
		return false;
	}

	private bool HasDamageType(Definitions.StatusTypeViewDefinition damageTypeView)
	{
		foreach (HealthBalloonStatusItem damageTypeItem in statusItems)
		{
			if (damageTypeItem.DamageTypeView == damageTypeView) return true;
		}
		return false;
	}

	private HealthBalloonStatusItem CreateStatusItem(Status status, Definitions.StatusTypeViewDefinition damageTypeView)
	{
		HealthBalloonStatusItem item = HealthBalloonStatusItem.Create(status, damageTypeView);
		StatusGrid.AddChild(item.transform);
		// Scale is reset to one after the icon is parented under the grid.
		item.transform.localScale = Vector3.one;
		return item;
	}

	protected override void Removing()
	{
		TutorialUIInteractionController tutorialUIInteractionController = Injection.Context.Instance.GetObject
			<TutorialUIInteractionController>("tutorialUIInteractionController");
		tutorialUIInteractionController.RemoveFilter(InteractionFilter.interactionId);

		// Stops pending grid reposition waits before the base removal runs.
		StopAllCoroutines();

		base.Removing();
	}
}
