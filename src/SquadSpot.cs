/*
 * Draws the ring markers under a combat squad: deployed, target, ready, selected, send-squad,
 * auto-target and special-attack circles. Create loads the prefab under the anchor and stores the
 * squad. Init activates the rarity-named child inside every circle and applies all the flags. Each
 * setter stores its flag and refreshes only the circles that depend on it. The Dead flag
 * suppresses the target, ready, auto-target, selected and special-attack circles.
 */
using UnityEngine;
using Calnorex.Game.Combat;
using Utils = Calnorex.Commons.Utils;

public class SquadSpot : Actor
{
	public GameObject DeployedCircle;
	public GameObject TargetCircle;
	public GameObject ReadyCircle;
	public GameObject SelectedCircle;
	public GameObject SendSquadCircle;
	public GameObject AutoTargetCircle;
	public GameObject SpecialAttackCircle;

	private bool deployedVisible;
	private bool targetVisible;
	/// <summary>
	/// The ready circle needs both ready and readyVisible to be true, and the unit must not be
	/// dead.
	/// </summary>
	private bool ready;
	private bool readyVisible;
	private bool selectedVisible;
	private bool autoTargetVisible;
	private bool dead;

	private CombatSquad squad;
	private Calnorex.Game.Facades.Items.GameItemFacade itemFacade;
	private Calnorex.Game.Facades.Heroes.HeroFacade heroFacade;

	public override bool RequiresContext 
	{
		get { return false; }
	}

	public static SquadSpot Create(Transform anchor, CombatSquad squad)
	{
		var squadSpotPrefab = Utils.Unity.UnityUtils.LoadPrefab("GamePrefabs/UI/Combat/SquadSpot");

		Utils.Unity.UnityUtils.AttachToParent(squadSpotPrefab.transform, anchor);

		var ret = squadSpotPrefab.GetComponent<SquadSpot>();
		ret.squad = squad;
		return ret;
	}

	public bool DeployedVisible
	{
		get { return deployedVisible; }
		set 
		{
			deployedVisible = value;
			UpdateDeployedVisible();
		}
	}

	public bool TargetVisible
	{
		get { return targetVisible; }
		set 
		{
			targetVisible = value;
			UpdateTargetVisible();
		}
	}

	public bool Ready
	{
		get { return ready; }
		set
		{
			ready = value;
			UpdateReadyVisible();
		}
	}

	public bool ReadyVisible
	{
		get { return readyVisible; }
		set
		{
			readyVisible = value;
			UpdateReadyVisible();
		}
	}

	public bool SelectedVisible
	{
		get { return selectedVisible; }
		set 
		{
			selectedVisible = value;
			UpdateSelectedVisible();
		}
	}

	public bool SendSquadVisible
	{
		// Has no backing field: reads the circle's own active state. Setting it to true re-enables
		// and rewinds every UITweener on the circle, so the animation replays on each SendSquad
		// call.
		get { return SendSquadCircle.activeSelf; }
		set
		{
			SendSquadCircle.SetActive(value);
			if (value)
			{
				UITweener[] tweeners = SendSquadCircle.GetComponents<UITweener>();
				foreach (UITweener tweener in tweeners)
				{
					tweener.enabled = true;
					tweener.ResetToBeginning();
				}
			}
		}
	}

	public bool AutoTargetVisible
	{
		get { return autoTargetVisible; }
		set 
		{
			autoTargetVisible = value;
			UpdateAutoTargetVisible();
		}
	}

	public bool Dead
	{
		get { return dead; }
		set 
		{ 
			dead = value;

			// The selected circle is not refreshed here. It reflects Dead only on the next
			// SelectedVisible set or UpdateState call.
			UpdateReadyVisible();
			UpdateTargetVisible();
			UpdateAutoTargetVisible();
		}
	}

	protected override void Init()
	{
		base.Init();

		itemFacade = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Game.Facades.Items.GameItemFacade>("itemFacade");
		heroFacade = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Game.Facades.Heroes.HeroFacade>("heroFacade");

		SelectSquadRarity();

		UpdateState();
	}

	private void SelectSquadRarity()
	{
		var rarity = squad.IsHero ? heroFacade.GetRarityCategory(squad.SquadUnit) : itemFacade.GetRarityCategory(squad.SquadUnit.Definition.Code);
		// The rarity Id is used as the child name to activate inside each circle.
		var rarityName = rarity.Id;

		SetRarity(DeployedCircle, rarityName);
		SetRarity(TargetCircle, rarityName);
		SetRarity(ReadyCircle, rarityName);
		SetRarity(SelectedCircle, rarityName);
		SetRarity(SendSquadCircle, rarityName);
		SetRarity(AutoTargetCircle, rarityName);
		SetRarity(SpecialAttackCircle, rarityName);
	}

	private void SetRarity(GameObject target, string rarity)
	{
		// All children are turned off, then only the child named after the rarity is turned on. If
		// no child has that name, FindChild returns null and the next line throws.
		Utils.Unity.UnityUtils.SetChildrenActive(target, false);
		target.transform.FindChild(rarity).gameObject.SetActive(true);
	}

	private void UpdateDeployedVisible()
	{
		DeployedCircle.SetActive(deployedVisible);
	}

	private void UpdateTargetVisible()
	{
		if (TargetCircle != null)
		{
			TargetCircle.SetActive(targetVisible && !Dead);
		}
	}

	private void UpdateReadyVisible()
	{
		if (ReadyCircle != null)
		{
			bool show = readyVisible && ready && !Dead;
			ReadyCircle.SetActive(show);
			if (SpecialAttackCircle != null)
			{
				// SpecialAttackCircle is set by both the ready and the selected refresh, so
				// whichever runs last decides. For example, SelectedVisible = false hides it even
				// while the ready circle is shown.
				SpecialAttackCircle.SetActive(show && squad.SquadUnit.SpecialAttackSelected);
			}
		}
	}

	private void UpdateSelectedVisible()
	{
		if (SelectedCircle != null)
		{
			bool show = selectedVisible && !Dead;
			SelectedCircle.SetActive(show);
			if (SpecialAttackCircle != null)
			{
				SpecialAttackCircle.SetActive(show && squad.SquadUnit.SpecialAttackSelected);
			}
		}
	}

	private void UpdateAutoTargetVisible()
	{
		if (AutoTargetCircle != null)
		{
			AutoTargetCircle.SetActive(autoTargetVisible && !Dead);
		}
	}

	/// <summary>
	/// Reapplies every stored flag except send-squad, which keeps its own active state.
	/// </summary>
	public void UpdateState()
	{
		UpdateDeployedVisible();
		UpdateTargetVisible();
		UpdateReadyVisible();
		UpdateSelectedVisible();
		UpdateAutoTargetVisible();
	}

	/// <summary>
	/// Hide clears the visibility flags only. The Ready and Dead states are kept.
	/// </summary>
	public void Hide()
	{
		DeployedVisible = false;
		TargetVisible = false;
		ReadyVisible = false;
		SelectedVisible = false;
		SendSquadVisible = false;
		AutoTargetVisible = false;
	}

	public void SendSquad()
	{
		SendSquadVisible = true;
	}
}
