/*
 * Turns a unit into another form for as long as the status lasts. OnInit reads the mutation code,
 * level, team, optional weapon and end FX task from the definition parameters, gives the unit a
 * cloned definition with the mutation's view definition, optionally replaces its equipment, and
 * notifies the unit. The start FX run the ScaleAndMutate task with those values. OnRemoved reloads
 * the unit's definition and equipment, rebuilds the view and plays the end task. While attached,
 * the status blocks new statuses, and while active it blocks skill use.
 */
using System;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Users;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Units.Definitions;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Game.Facades.Units;
using System.Collections.Generic;
using Calnorex.Game.Characters.Factory;

namespace Calnorex.Game.Models.Units.Statuses
{
	public class MutationStatus : Status
	{
		private const string MUTATION_TASK_NAME = "ScaleAndMutate";
		private const string MUTATION_CODE_PARAM = "mutationCode";
		private const string MUTATION_LEVEL_PARAM = "mutationLevel";
		private const string MUTATION_TEAM_PARAM = "mutationTeam";
		private const string WEAPON_CODE_PARAM = "weaponCode";
		private const string WEAPON_LEVEL_PARAM = "weaponLevel";
		private const string END_FX_TASK_PARAM = "endFXTask";
		private const string RED_TEAM = "red";

		private ViewSettings viewSettings;
		private UnitSettings unitSettings;
		private CombatViewSettings unitViewSettings;
		private int mutationCode;
		private int mutationLevel;
		private Team mutationTeam;
		/// <summary>
		/// Null unless a weapon parameter was given; OnRemoved resets equipment only when it is
		/// set.
		/// </summary>
		private int? weaponCode;
		private string endFXTask;

		public MutationStatus ()
		{
		}

		/// <summary>
		/// Always true, unlike the base class, so the mutation FX start even on a dead controller.
		/// </summary>
		public override bool CanCreateStatusFX (CombatUnitController uController)
		{
			return true;
		}

		public override bool CanUseSkills {
			get {
				return !IsActive;
			}
		}

		/// <summary>
		/// False regardless of IsActive, for as long as the status is attached.
		/// </summary>
		public override bool CanReceiveNewStatuses {
			get {
				return false;
			}
		}
		
		protected override void OnInit ()
		{
			base.OnInit ();
			this.viewSettings = SettingsModel.Instance.GetSettings<ViewSettings> ();
			this.unitSettings = SettingsModel.Instance.GetSettings<UnitSettings> ();
			this.unitViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings> ();
			// The code parameter must exist and parse as an integer; the level defaults to 1.
			this.mutationCode = int.Parse (Definition.GetParameter (MUTATION_CODE_PARAM));
			this.mutationLevel = 1;
			if(Definition.HasParameter(MUTATION_LEVEL_PARAM)) {
				this.mutationLevel = int.Parse (Definition.GetParameter (MUTATION_LEVEL_PARAM));
			}
			// The team defaults to the squad's current colour; a parameter equal to red in any
			// letter case gives Red, and any other value gives Blue.
			this.mutationTeam = this.targetUnit.squad.View.TeamColor;
			if(Definition.HasParameter(MUTATION_TEAM_PARAM)) {
				this.mutationTeam = Definition.GetParameter (MUTATION_TEAM_PARAM).ToLower () == RED_TEAM ? Team.Red : Team.Blue;
			}
			UnitViewDefinition viewDefinition = this.unitViewSettings.GetUnitViewDefinition (this.mutationCode);
			
			// The definition is cloned before its view definition is swapped, so the previous
			// definition object is left unchanged.
			UnitDefinition def = this.targetUnit.Definition.Clone ();
			def.ViewDefinition = viewDefinition;
			this.targetUnit.Definition = def;
			weaponCode = null;
			if(Definition.HasParameter(WEAPON_CODE_PARAM)) {
				this.weaponCode = int.Parse(Definition.GetParameter(WEAPON_CODE_PARAM));
				// The weapon level defaults to 1, and the unit's equipment is replaced by this
				// single item.
				int weaponLevel = 1;
				if(Definition.HasParameter(WEAPON_LEVEL_PARAM)) {
					weaponLevel = int.Parse(Definition.GetParameter(WEAPON_LEVEL_PARAM));
				}
				Equipment equipment = new Equipment(this.unitSettings.GetEquipmentDefinition(this.weaponCode.Value), weaponLevel);
				this.targetUnit.SetEquipment(new List<Equipment>() { equipment });
			}
			this.targetUnit.Mutated ();
			if(Definition.HasParameter(END_FX_TASK_PARAM)) {
				endFXTask = Definition.GetParameter(END_FX_TASK_PARAM);
			}
		}

		protected override void ExecuteStartStatusFX ()
		{
			this.taskConfiguredManager.Execute (MUTATION_TASK_NAME, CombatUnitController.AND (this.targetUnit.squad.UnitController, mutationCode, mutationLevel, mutationTeam), "Combat");
		}

		protected override void OnRemoved ()
		{
			// Skipped when the unit is dead or the combat is over, which leaves the mutated
			// definition and view in place.
			if (this.targetUnit != null && !this.targetUnit.Dead && !combatManager.IsCombatCompleted()) {
				// Reloads the definition from settings by code, replacing the clone made in
				// OnInit.
				this.targetUnit.Definition = this.unitSettings.GetUnitDefinition (this.targetUnit.Definition.Code);
				if (weaponCode.HasValue) {
					this.targetUnit.ResetEquipment ();
				}
				ViewDefinition viewDefinition = this.viewSettings.GetViewDefinition (this.targetUnit.Definition.Code);
				int characterLevel = targetUnit.Level;
				Team characterTeam = this.targetUnit.squad.View.TeamColor;
				UnitViewDefinition combatViewDefinition = this.unitViewSettings.GetUnitViewDefinition (this.targetUnit.Definition.Code);
				// Shogun units get a composite view carrying their equipment and customisation;
				// other units get a view from the item view factory built with level, team and
				// customisation variables.
				if (combatManager.IsShogun (this.targetUnit.Definition.Code)) {
					this.targetUnit.squad.UnitController.SetView (ShogunFactory.GetActorView (viewDefinition.GetFullPrefabPath (-1), targetUnit.Customization), viewDefinition.Anchors, combatViewDefinition.Scale);
					ShogunFactory.SetEquipments ((CompositeActorViewController)(object)this.targetUnit.squad.UnitController.viewController, this.targetUnit.Equipments, this.targetUnit.Customization, string.Empty);
				} else {
					ItemViewFactory itemViewFactory = Context.Instance.GetObject<ItemViewFactory> ("itemViewFactory");
					ActorViewController characterView = itemViewFactory.GetActorView (viewDefinition.GetFullPrefabPath (-1), viewDefinition.CombatAnimator, UnitFacade.GetLocalVars (characterLevel, characterTeam, targetUnit.Customization));
					this.targetUnit.squad.UnitController.SetView (characterView, viewDefinition.Anchors, combatViewDefinition.Scale);
				}
				// Mutated runs again after the view swap, just as it did after the swap in OnInit.
				this.targetUnit.Mutated ();
				ExecuteStatusEndFXTast (this.targetUnit.squad.UnitController);
			}
		}

		private void ExecuteStatusEndFXTast (CombatUnitController target)
		{
			// Nothing plays when no end FX task parameter was set.
			if(!string.IsNullOrEmpty(endFXTask)) {
				this.taskManager.Execute (this.taskConfiguredManager.Create (endFXTask, ActorViewController.AND (target.viewController, ItemsRootController.Instance.transform)), "Combat");
			}
		}

		public override void TargetViewDied ()
		{
			// A unit that can still be resurrected or revived keeps the mutation, and
			// TargetViewRevived removes it later.
			if (!this.targetUnit.CanResurrectByGems && !this.targetUnit.CanReviveByLives) {
				base.TargetViewDied ();
			}
		}
		
		public override void TargetViewRevived ()
		{
			Remove ();
		}
	}
}
