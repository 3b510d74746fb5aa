/*
 * Shows one attack choice for a unit in the combat attack selector. Create builds it from a prefab
 * and hands it the selector, attacker and attack info, and Init then fills its localized text and
 * draws its state. UpdateState hides the item until the attacker's level reaches the unlock level,
 * marks it when it is the attacker's selected attack, and tints and fills it by how much of the SP
 * cost the player holds. A per-update check keeps the button disabled while the item is not ready,
 * and taps reach the selector only when the attack exists and is ready.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.UI.Parts.Cards.Decorators;
using System.Collections.Generic;
using Calnorex.Game.Models.Units;

public class AttackSelectorItem : UpdateableActor
{
	public UIButton Button;
	public UISprite Icon;
	public UISprite ElementIcon;
	public GameObject SelectedContainer;
	public UISprite SpFill;
	public UISprite ReadyGlow;
	public GameObject SPCostContainer;
	public LocaleFiller LocaleFiller;

	private CombatManager combatManager;
	private ViewSettings viewSettings;
	private Color readyColor = Color.white;
	private Color notReadyColor = Color.gray;
	private AttackSelector selector;

	public override bool RequiresContext
	{
		get { return false; }
	}

	/// <summary>
	/// Init reads Info, so items should come from here, where Attacker, Info and the selector are
	/// set before the component is used.
	/// </summary>
	public static AttackSelectorItem Create(AttackSelector selector, Unit attacker, UnitAttackInfo info)
	{
		GameObject go =
			GameObject.Instantiate(
				AssetsManager.LoadPrefab<GameObject>("GamePrefabs/UI/Combat/AttackSelectorItem"));
		go.name = "AttackSelectorItem: " + info.Definition.Name;

		AttackSelectorItem item = go.GetComponent<AttackSelectorItem>();
		item.selector = selector;
		item.Attacker = attacker;
		item.Info = info;

		return item;
	}

	public Unit Attacker { get; private set; }
	public UnitAttackInfo Info { get; private set; }

	/// <summary>
	/// This is the share of the SP cost the player holds. With 30 SP and a cost of -40 the ratio is
	/// 30/40 = 0.75, so Ready is false. Attacks without a cost count as 1, and a missing attacker
	/// counts as 0.
	/// </summary>
	private float SpFillRatio
	{
		get
		{
			return Attacker != null
				       ? (Info.HasSPCost ? Attacker.Player.Sp / Mathf.Abs((float)Info.Attack.Definition.Sp) : 1f)
				       : 0f;
		}
	}

	private bool Ready
	{
		get { return SpFillRatio >= 1; }
	}

	#region implemented abstract members of Actor

	protected override void Init()
	{
		base.Init();

		combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
		viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
		// Replaces the gray default for the not-ready tint once the item is initialized.
		notReadyColor = ColorUtils.HexToColor("686868FF");
		UpdateLocalization();
		UpdateState();
	}

	#endregion

	void UpdateLocalization()
	{
		Dictionary<string, object> replacements = new Dictionary<string, object>();
		ViewDefinition sourceViewDefinition = viewSettings.GetViewDefinition(Info.Definition.SourceCode);
		replacements["attackSourceName"] = sourceViewDefinition.Name;
		replacements["attackType"] = Info.Definition.IsBase ? "Base" : "Special";
		replacements["specialAttackName"] = Info.Definition.View.Special;

		// Costs are stored as negative numbers, and the sp value is filled only then, matching
		// when UpdateState shows the cost container.
		if (Info.Definition.Sp < 0)
		{
			replacements["sp"] = Mathf.Abs(Info.Definition.Sp).ToString();
		}

		LocaleFiller.Refresh(replacements);
	}

	public void UpdateState()
	{
		if (Attacker != null)
		{
			// An attack that unlocks above the attacker's current level hides the whole item
			// rather than greying it out.
			bool levelLocked = Info.UnlockLevel > Attacker.Level;
			bool active = !levelLocked;


			gameObject.SetActive(active);

			SPCostContainer.SetActive(Info.Definition.Sp < 0);

			CombatUtils.UpdateSkillIcon(Icon, ElementIcon, Info.Definition);
			SelectedContainer.SetActive(Info.HasAttack && Attacker.SelectedAttack == Info.Attack);
			Icon.color = Ready ? readyColor : notReadyColor;
			ElementIcon.color = Ready ? readyColor : notReadyColor;

			ReadyGlow.gameObject.SetActive(Ready);
			SpFill.fillAmount = SpFillRatio;
		}
	}

	public void AttackSelected()
	{
		if (Info.HasAttack && Ready)
		{
			Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent").NotifyEvent("Click", "attackSelector");
			selector.AttackItemSelected(this);
		}
	}

	public void InfoPressed()
	{
		selector.AttackItemInfoPressed(this);
	}

	public void InfoUnpressed()
	{
		selector.AttackItemInfoUnpressed();
	}

	protected override void Updating()
	{
		base.Updating();

		// Re-applied every update so the button stays disabled while points fall short; it
		// returns to normal once the cost is covered.
		if (!Ready)
		{
			Button.SetState(UIButton.State.Disabled, true);
		}
		else if (Button.state == UIButton.State.Disabled)
		{
			Button.SetState(UIButton.State.Normal, true);
		}
	}
}
