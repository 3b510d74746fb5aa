/*
 * Spawns, slots, positions and removes the combat squads of both teams, and reflects selection and
 * targeting state on each squad's spot and health balloon. Each team has an int-keyed slot map in
 * which a null value marks a freed slot that can be reused. The slot index also names the room
 * placeholder the squad stands on. UpdateUnitsPlaceholders must run before CreateSquad, because
 * CreateSquad looks placeholders up in the transform it stores. Walk-in and walk-out run as
 * configured tasks, and the squad list, slot maps and moving list are kept in step with the HUD
 * deployment buttons.
 */
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Unity;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Settings.Combat;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Tutorial.Combat;


namespace Calnorex.Game.Combat 
{
	public class SquadsManager
	{
		private CombatManager combatManager;
		private CombatHUDController hudController;

		private SoundManager soundManager;
		protected InterpretSoundEvent interpretSoundEvent;
		private GameItemFacade itemFacade;
		private TaskConfiguredManager taskConfiguredManager;
		private CombatViewSettings combatViewSettings;
		private CombatTerrainsViewSettings combatTerrainsViewSettings;

		/// <summary>
		/// Slot maps keyed by slot index. A removed squad leaves its key with a null value, so the
		/// index can be handed out again.
		/// </summary>
		protected Dictionary<int, CombatSquad> attackersSlots;
		protected Dictionary<int, CombatSquad> defendersSlots;

		/// <summary>
		/// Squads that are currently walking. SquadMoving is true while this list is non-empty, and
		/// every add or remove refreshes the HUD deployment buttons.
		/// </summary>
		private List<CombatSquad> squadsMoving;

		private Transform unitsPlaceholders;

		private List<CombatSquad> squads = new List<CombatSquad>();
		/// <summary>
		/// Services are resolved from the injection context by name, and view settings come from
		/// the settings model.
		/// </summary>
		public SquadsManager(CombatManager combatManager)
		{
			this.combatManager = combatManager;
			
			hudController = combatManager.HUDController;

			soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
			interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
			itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
			combatViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
			combatTerrainsViewSettings = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();

			attackersSlots = new Dictionary<int, CombatSquad>();
			defendersSlots = new Dictionary<int, CombatSquad>();

			squadsMoving = new List<CombatSquad>();

			// Both targets start empty. ClearAutoCombatTarget does nothing here because no auto
			// target exists yet.
			ClearTargetSquad();
			ClearAutoCombatTarget();
		}

		public CombatManager CombatManager
		{
			get { return combatManager; }
		}

		public List<CombatSquad> Squads
		{
			get { return squads; }
		}

		public bool SquadMoving
		{
			get { return squadsMoving.Count > 0; }
		}

		public CombatSquad TargetSquad
		{
			get;
			private set;
		}

		public CombatSquad AutoCombatTarget
		{
			get;
			private set;
		}

		public Vector3 CentralAttackerPos
		{
			get;
			private set;
		}

		public Vector3 CentralDefenderPos
		{
			get;
			private set;
		}

		public Vector3 CombatCenter
		{
			get;
			private set;
		}

		/// <summary>
		/// The slot-0 placeholders of each team give the central positions, and CombatCenter is
		/// their midpoint. For example, Attacker0 at (0,0,0) and Defender0 at (10,0,4) give a
		/// center of (5,0,2). Every living unit's squad is then placed on its own slot placeholder
		/// for the given wave.
		/// </summary>
		public void UpdateUnitsPlaceholders(int waveIndex)
		{
			this.unitsPlaceholders = combatManager.TerrainManager.CurrentRoom.GetUnitsPlaceholders();
			this.CentralAttackerPos = this.unitsPlaceholders.Find(UnitTeam.Attacker.ToString() + "0").position;
			this.CentralDefenderPos = this.unitsPlaceholders.Find(UnitTeam.Defender.ToString() + "0").position;
			Vector3 attackerDefenderDiff = CentralDefenderPos - CentralAttackerPos;
			this.CombatCenter = CentralAttackerPos + attackerDefenderDiff * 0.5f;

			foreach (Unit unit in CombatUtils.GetLivingUnits(combatManager.Units))
			{
				// Placeholder names are the team enum name followed by the slot index, such as
				// "Defender2".
				string localizationName = unit.squad.Team.ToString() + unit.squad.SlotIndex;
				Transform unitPlaceholder = unitsPlaceholders.Find(localizationName);
				unit.squad.SetInitialPosition(unit.squad.SlotIndex, waveIndex, unitPlaceholder);
			}
		}

		/// <summary>
		/// Frees the slot by setting it to null rather than deleting the key, so
		/// GetNewSquadPosition can reuse it. The unit is also dropped from the combat manager
		/// before the view or the whole squad is removed.
		/// </summary>
		public void RemoveSquad(CombatSquad squad, bool removeSquadViewOnly)
		{
			squads.Remove(squad);
			RemoveSquadPosition(squad);

			combatManager.RemoveUnit(squad.SquadUnit);

			// si solo necesitamos remover la vista lo hacemos sin tocar el modelo
			if(removeSquadViewOnly)
			{
				squad.RemoveView();
			}
			else
			{
				squad.Remove();
			}

			// Keeps the shared counter that is used in squad GameObject names in step with live
			// squads.
			squadsCount--;
		}

		/// <summary>
		/// Builds the squad view from its prefab, wraps it in a CombatSquad, claims a slot, places
		/// it on that slot's placeholder and starts the walk-in task. This needs
		/// UpdateUnitsPlaceholders to have run for the current room.
		/// </summary>
		public CombatSquad CreateSquad(Unit squadUnit, CombatUnitController unitController, UnitTeam teamSide, bool mustWalkIn, int waveIndex, int? slotIndex)
		{
			GameObject squadGO = (GameObject)GameObject.Instantiate(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Combat/CombatSquad"));
			// The post-increment embeds the counter value before it grows, so with a counter of 3
			// the name ends in ": 3)" and the counter becomes 4.
			squadGO.name = "CombatSquad-" + teamSide.ToString() + " (" + squadUnit.ViewRelationType.Name + ": " + squadsCount++ + ")";
			CombatSquadView squadView = squadGO.GetComponent<CombatSquadView>();
			squadView.BalloonOffset = squadUnit.Definition.ViewDefinition.HealthBalloonOffset;
			squadView.Level = squadUnit.Level;
			bool hasLeveler = itemFacade.HasLeveler(squadUnit.Definition.Code);
			// Units without a leveler item get a MaxLevel of 0.
			squadView.MaxLevel = hasLeveler ? itemFacade.GetUnitMaxLevel(squadUnit.Definition.Code) : 0;

			InteractionStrategy squadInteractionStrategy = (InteractionStrategy)squadGO.AddComponent<SquadInteractionStrategy>();
			
			squadGO.transform.parent = ItemsRootController.Instance.transform;

			// The squad receives HandleOnSquadIn and HandleOnSquadOut, which finish its walk-in
			// and walk-out.
			CombatSquad squad = new CombatSquad(this, squadUnit, unitController, squadView, squadInteractionStrategy as SquadInteractionStrategy, teamSide, HandleOnSquadIn, HandleOnSquadOut);
			squads.Add(squad);

			squadView.Spot = SquadSpot.Create(squadView.transform, squad);
			squadView.UpdateDeployedVisible();

			// cuando se invocan más units los asignamos a un espacio nuevo, caso contrario en un espacio predefinido
			int slot;
			// With no slot given, the squad is treated as newly deployed: the deploy sound plays
			// and the first free slot is taken. A given slot index is written straight into the
			// map through the indexer, which replaces any squad already there.
			if (!slotIndex.HasValue)
			{
				soundManager.PlaySound(squad.SquadUnit.Definition.ViewDefinition.SoundsDefinition.DeploySoundId);
				slot = GetNewSquadPosition(squad);
			}
			else
			{
				Dictionary<int, CombatSquad> squadSlots = GetSquadSlots(squad);
				slot = slotIndex.Value;
				squadSlots[slot] = squad;
			}

			// placeholder
			string localizationName = squad.Team.ToString() + slot;
			Transform unitPlaceholder = unitsPlaceholders.Find(localizationName);
			squad.SetInitialPosition(slot, waveIndex, unitPlaceholder);
			
			// An off-scene start point is passed only when the squad must walk in. Otherwise the
			// task receives null together with walkIn false.
			Vector3? outOfScenePosition = null;
			if (mustWalkIn)
			{
				outOfScenePosition = squad.OutOfScenePosition;
			}
			taskConfiguredManager.Execute(combatManager.TerrainManager.GetWalkInTask(), new { squad, outOfScenePosition, stage = combatManager.TerrainManager.CurrentRoom.TerrainGO, walkIn = mustWalkIn }, "Combat");

			return squad;
		}

		/// <summary>
		/// The squad leaves the list, its slot and the combat manager at once. Final removal waits
		/// for HandleOnSquadOut once the walk-out task ends.
		/// </summary>
		public void WalkSquadOut(CombatSquad squad)
		{
			squad.SetDeployed(false);

			squad.View.RemoveHealthBalloon();
			squads.Remove(squad);
			RemoveSquadPosition(squad);

			combatManager.RemoveUnit(squad.SquadUnit);

			// Marks the squad as moving so the HUD can refresh while it walks off.
			SquadStartedMoving(squad);
			hudController.UpdateDeploymentButtonsEnabled();
			squadsCount--;

			taskConfiguredManager.Execute(combatManager.TerrainManager.GetWalkOutTask(), new { squad, position = squad.OutOfScenePosition, room = combatManager.TerrainManager.CurrentRoom.TerrainGO }, "Combat");
		}
		
		private void HandleOnSquadIn(CombatSquad squad)
		{
			// Shows the health balloon once the squad has arrived. Only squads of the user's team
			// are marked as deployed.
			squad.View.HealthBalloonVisible(true);

			if (squad.IsUserTeam)
				squad.SetDeployed(true);

			SquadDoneMoving(squad);

			// Each arrival is reported to the tutorial reporter, which is looked up on every call.
			TutorialCombatReporter tutorialCombatReporter = Context.Instance.GetObject<TutorialCombatReporter>("tutorialCombatReporter");
			tutorialCombatReporter.SquadDeployed();
		}

		/// <summary>
		/// Completes a walk-out: the squad is fully removed and taken off the moving list.
		/// </summary>
		private void HandleOnSquadOut(CombatSquad squad)
		{
			squad.Remove();
			SquadDoneMoving(squad);
		}

		public void SquadStartedMoving(CombatSquad squad)
		{
			squadsMoving.Add(squad);
			hudController.UpdateDeploymentButtonsEnabled();
		}

		private void SquadDoneMoving(CombatSquad squad)
		{
			squadsMoving.Remove(squad);
			hudController.UpdateDeploymentButtonsEnabled();
		}



		/// <summary>
		/// Probes keys 0 to Count-1 for the first null value and otherwise appends at Count. For
		/// example, {0:A,1:null,2:B} returns 1, and {0:A,1:B} returns 2. The probe relies on keys
		/// running contiguously from 0.
		/// </summary>
		private int GetNewSquadPosition(CombatSquad squad)
		{
			Dictionary<int, CombatSquad> squadSlots = GetSquadSlots(squad);

			for (int i = 0; i < squadSlots.Count; i++)
			{
				if (squadSlots[i] == null)
				{
					squadSlots[i] = squad;
                    return i;
				}
			}

			int index = squadSlots.Count;
			squadSlots.Add(index, squad);
			return index;
		}

		private void RemoveSquadPosition(CombatSquad squad)
		{
			Dictionary<int, CombatSquad> squadSlots = GetSquadSlots(squad);
			// Uses the squad's stored SlotIndex, so the squad must still carry the slot it was
			// given.
			squadSlots[squad.SlotIndex] = null;
		}

		private Dictionary<int, CombatSquad> GetSquadSlots(CombatSquad squad)
		{
			return GetSquadSlots(squad.Team);
		}

		private Dictionary<int, CombatSquad> GetSquadSlots(UnitTeam team)
		{
			return team == UnitTeam.Attacker ? attackersSlots : defendersSlots;
		}

		/// <summary>
		/// Counts only non-null slots against the rules' MaxSquads. For example, three occupied
		/// slots plus one freed slot with a maximum of 4 still leave space.
		/// </summary>
		public bool HasSquadSpace(UnitTeam team)
		{
			return GetSquadsCount(team) < combatManager.RulesManager.MaxSquads;
		}

		private int GetSquadsCount(UnitTeam team)
		{
			return GetSquadsCount(GetSquadSlots(team));
		}

		private int GetSquadsCount(Dictionary<int, CombatSquad> slots)
		{
			int count = 0;
			foreach (int i in slots.Keys)
				if (slots[i] != null)
					count++;

			return count;
		}

		/// <summary>
		/// Dead squads are included, and the first squad with a matching slot index is returned, or
		/// null if there is none.
		/// </summary>
		public CombatSquad GetSquad(UnitTeam team, int slotIndex)
		{
			IEnumerable<CombatSquad> squads = GetSquads(team, true);
			foreach (CombatSquad s in squads)
			{
				if (s.SlotIndex == slotIndex)
					return s;
			}

			return null;
		}

		/// <summary>
		/// Enables interaction on all squads and clears any target spots before the fight begins.
		/// </summary>
		public void PrepareCombatStart()
		{
			foreach (CombatSquad squad in squads)
			{
				squad.View.InteractionEnabled = true;
			}

			HideTargetSpots();
		}

		public void ClearTargetSquad()
		{
			TargetSquad = null;
		}

		/// <summary>
		/// The selection sound plays only for choices made by the user.
		/// </summary>
		public void SetTargetSquad(CombatSquad target, bool userSelected)
		{
			if (userSelected)
				interpretSoundEvent.NotifyEvent("Fx", "Combat.UI.SelectTarget");
			TargetSquad = target;
		}

		public void ClearAutoCombatTarget()
		{
			if (AutoCombatTarget != null)
			{
				AutoCombatTarget.View.Spot.AutoTargetVisible = false;
				AutoCombatTarget = null;
			}
		}

		/// <summary>
		/// Choosing the current auto target again toggles it off. Any other choice first clears the
		/// previous target's marker and then shows the marker on the new one.
		/// </summary>
		public void SelectAutoCombatTarget(CombatSquad target)
		{
			if (AutoCombatTarget == target)
			{
				ClearAutoCombatTarget();
				return;
			}

			ClearAutoCombatTarget();

			interpretSoundEvent.NotifyEvent("Fx", "Combat.UI.SelectTarget");
			AutoCombatTarget = target;
			AutoCombatTarget.View.Spot.AutoTargetVisible = true;
		}

		/// <summary>
		/// Filters by team first, then optionally drops squads that cannot be attacked, then
		/// optionally drops dead squads.
		/// </summary>
		public IEnumerable<CombatSquad> GetSquads(UnitTeam team, bool includeDead, bool includeNonTargetable = true)
		{
			IEnumerable<CombatSquad> units = CombatUtils.FilterSquadsByTeam(squads, team);

			if(!includeNonTargetable) 
				units = CombatUtils.FilterNonAttackableSquads(units);

			if (includeDead)
				return units;

			return CombatUtils.GetAliveSquads(units);
		}

		public List<CombatUnitController> GetControllers(UnitTeam team, bool includeDead, bool includeNonTargetable = true)
		{
			IEnumerable<CombatSquad> squads = GetSquads(team, includeDead, includeNonTargetable);

			List<CombatUnitController> controllers = new List<CombatUnitController>();
			foreach (CombatSquad s in squads)
			{
				// Controller death is checked again on top of the squad filter, so a dead
				// controller is skipped unless includeDead is true.
				if (!s.UnitController.Dead || includeDead)
					controllers.Add(s.UnitController);
			}

			return controllers;
		}

		public void SetTeamReadyVisible(UnitTeam team, bool visible)
		{
			IEnumerable<CombatSquad> squads = GetSquads(team, true);
			foreach (CombatSquad s in squads)
				s.View.Spot.ReadyVisible = visible;
		}

		public void SetReadyVisible(bool visible)
		{
			foreach (CombatSquad s in squads)
				s.View.Spot.ReadyVisible = visible;
		}

		/// <summary>
		/// Only living, attackable squads of the team get target spots.
		/// </summary>
		public void SetTeamTargetSpotsVisible(UnitTeam team, bool visible)
		{
			IEnumerable<CombatSquad> squads = GetSquads(team, false, false);
			foreach (CombatSquad s in squads)
				s.View.Spot.TargetVisible = visible;
		}

		public void HideTargetSpots()
		{
			foreach (CombatSquad s in squads)
				s.View.Spot.TargetVisible = false;
		}

		/// <summary>
		/// For each living, attackable squad of the target team, sums the flat damage and ratio
		/// modifiers from the category and element types. A null modifier type counts as an empty
		/// modifier. The balloon flag stays null when both sums are 0. It is true when either sum
		/// is positive, so damage -2 with ratio 3 gives true, and damage -2 with ratio 0 gives
		/// false.
		/// </summary>
		public void ShowCategoryMods(ModifierType categoryMod, ModifierType elementMod, UnitTeam targetTeam)
		{
			IEnumerable<CombatSquad> squads = GetSquads(targetTeam, false, false);
			
			foreach (CombatSquad s in squads)
			{
				DamageModifier categoryModifier = categoryMod != null ? categoryMod.GetModifier(s.SquadUnit.CategoryMod) : DamageModifier.EmptyOpponentMod("none");
				DamageModifier elementModifier = elementMod != null ? elementMod.GetModifier(s.SquadUnit.ElementMod) : DamageModifier.EmptyOpponentMod("none");
				
				int modifierValue = categoryModifier.Damage + elementModifier.Damage;
				int modifierRatioValue = categoryModifier.DamageRatio + elementModifier.DamageRatio;
				
				bool? modifierPositive = null;

				if (modifierValue != 0 || modifierRatioValue != 0)
					modifierPositive = modifierValue > 0 || modifierRatioValue > 0;

				s.View.HealthBalloon.ModifierPositive = modifierPositive;
			}
		}

		public void HideCategoryMods()
		{
			foreach (CombatSquad s in squads)
				s.View.HealthBalloon.ModifierPositive = null;
		}

		public void SetHealthBalloonVisible(bool visible)
		{
			foreach (CombatSquad s in squads)
			{
				// Dead squads and squads without a view are skipped.
				if (!s.Dead && s.View != null)
					s.View.HealthBalloonVisible(visible);
			}
		}

		public void SetDeployedSpotVisible(bool visible)
		{
			foreach (CombatSquad s in squads)
			{
				if (s.View != null)
					s.View.DeployedVisible = visible;
			}
		}

		public void SetResurrectBalloonVisible(bool visible)
		{
			foreach (CombatSquad s in squads)
			{
				if (s.View != null)
					s.View.ResurrectBalloonVisible(visible);
			}
		}

		public CombatSquad AttackingSquad
		{
			get;
			private set;
		}

		/// <summary>
		/// Does nothing when the same squad is selected again, and the squad must not be null. The
		/// previous squad's spot goes back to ready, and the new squad's spot shows as selected.
		/// Opponent target spots appear only for the user's team outside auto combat. Its base
		/// attack is then selected and the modifier hints are drawn against the opponent team.
		/// </summary>
		public void SetAttackingSquad(CombatSquad squad)
		{
			if (AttackingSquad != squad)
			{
				interpretSoundEvent.NotifyEvent("Fx", "Combat.UI.SelectTarget");
				if (AttackingSquad != null)
				{
					AttackingSquad.View.Spot.SelectedVisible = false;
					AttackingSquad.View.Spot.ReadyVisible = true;
				}

				AttackingSquad = squad;
				AttackingSquad.View.Spot.ReadyVisible = false;
				AttackingSquad.View.Spot.SelectedVisible = true;

				HideTargetSpots();
				if (AttackingSquad.IsUserTeam && !combatManager.AutoCombat)
				{
					SetTeamTargetSpotsVisible(AttackingSquad.OpponentTeam, true);
				}

				AttackingSquad.SquadUnit.SelectBaseAttack();
				ShowCategoryMods(squad.SquadUnit.CategoryMod, squad.SquadUnit.ElementMod, squad.OpponentTeam);
				
				hudController.UpdateSquadSelected();
			}
		}

		/// <summary>
		/// The HUD is refreshed even when nothing was selected.
		/// </summary>
		public void ClearAttackingSquad()
		{
			if (AttackingSquad != null)
			{
				AttackingSquad.View.Spot.SelectedVisible = false;
				AttackingSquad = null;

				HideTargetSpots();
				HideCategoryMods();
			}

			hudController.UpdateSquadSelected();
		}

		public void ClearAllSquads()
		{
			if(squads != null)
			{
				// iteramos desde el final para asegurarnos de que cada squad ha sido "removido" correctamente
				for(int i = squads.Count - 1; i >= 0; i--)
				{
					// Going backwards keeps the remaining indices valid while RemoveSquad shrinks
					// the list.
					RemoveSquad(squads[i], false);
				}
				// After this call the list and both slot maps are null, so the manager cannot
				// create squads again.
				squads = null;
			}

			attackersSlots = null;
			defendersSlots = null;

			squadsCount = 0;
		}

		/// <summary>
		/// Static, so the counter is shared by every SquadsManager instance and survives between
		/// combats until ClearAllSquads resets it.
		/// </summary>
		private static int squadsCount;
	}
}
