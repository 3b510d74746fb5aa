/*
 * A combat status attached to one unit. Init must run first: it stores the definition and target,
 * fetches the combat, task and configured-task managers from Context, and loads the duration
 * counter before the OnInit hook runs. The capability flags allow everything by default, and the
 * buff figures and damage modifiers read straight from the definition's buff part; subclasses
 * override both. StartStatusFX creates a stop flag and launches the configured start task with it,
 * and Remove runs OnRemoved and then raises and drops that flag. Apply and PreformApplyTask
 * produce and play a per-turn StatusResult.
 */
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Injection;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Game.Models.Units.Statuses;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Game.Settings.Units;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.View;
using UnityEngine;

namespace Calnorex.Game.Models.Units
{
	public class Status
	{
		/// <summary>
		/// Set by Init; subclasses reach the unit's squad, controller and view through it.
		/// </summary>
		protected Unit targetUnit;
		protected CombatManager combatManager;
		protected TaskManager taskManager;
		protected Calnorex.Commons.Tasks.TaskConfiguredManager taskConfiguredManager;
		/// <summary>
		/// Turns left, loaded from Definition.Duration in Init and counted down by UpdateCounter;
		/// it is ignored when the definition has no duration.
		/// </summary>
		private int durationCounter;
		/// <summary>
		/// Non-null only between StartStatusFX and EndStatusFX; the same object is handed to the
		/// start task, and EndStatusFX raises it.
		/// </summary>
		protected FlagTrigger stopFXFlag;

		public Status ()
		{
		}

		public StatusDefinition Definition { get; private set; }

		protected RandomService CombatRandomService {
			get {
				return this.combatManager.CombatRandomService;
			}
		}

		/// <summary>
		/// A status without a duration stays active for good; a timed one with Duration 2 stays
		/// active for two UpdateCounter calls and becomes inactive once the counter reaches zero.
		/// </summary>
		public bool IsActive {
			get {
				return !HasDuration || durationCounter > 0;
			}
		}

		private bool HasDuration {
			get {
				return Definition.Duration.HasValue;
			}
		}

		public bool ShowingStatusFX {
			get {
				return stopFXFlag != null;
			}
		}

		public virtual bool CanAttack {
			get {
				return true;
			}
		}

		public virtual bool CanEvade {
			get {
				return true;
			}
		}

		public virtual bool CanUseSkills {
			get {
				return true;
			}
		}

		public virtual bool CanReceiveNewStatuses {
			get {
				return true;
			}
		}

		public virtual bool CanAnimate {
			get {
				return Definition.ViewDefinition.CanAnimate;
			}
		}

		public virtual bool CanAnimateOnGetHit {
			get {
				return Definition.ViewDefinition.CanAnimateOnGetHit;
			}
		}

		/// <summary>
		/// By default no FX are created on a dead controller, in which case StartStatusFX leaves
		/// stopFXFlag null.
		/// </summary>
		public virtual bool CanCreateStatusFX (CombatUnitController uController)
		{
			return !uController.Dead;
		}

		public bool RemoveOnDeath {
			get {
				return Definition.RemoveOnDeath;
			}
		}
		/// <summary>
		/// Must run before any other member, because Definition and the managers are only set here;
		/// the counter is loaded before OnInit so subclass hooks can already read IsActive.
		/// </summary>
		public void Init (StatusDefinition definition, Unit target)
		{
			Definition = definition;
			this.targetUnit = target;
			combatManager = Context.Instance.GetObject<CombatManager> ("combatManager");
			taskManager = Context.Instance.GetObject<TaskManager> ("taskManager");
			taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager> ("taskConfiguredManager");
			if (HasDuration) {
				durationCounter = definition.Duration.Value;
			}
			OnInit ();
		}

		/// <summary>
		/// When CanCreateStatusFX refuses, neither the flag nor the FX are created, so
		/// ShowingStatusFX stays false.
		/// </summary>
		public void StartStatusFX ()
		{
			if(CanCreateStatusFX(targetUnit.squad.UnitController)) {
				stopFXFlag = new FlagTrigger ();
				ExecuteStartStatusFX ();
			}
		}

		/// <summary>
		/// An empty StartTask skips the task, but the flag created by StartStatusFX still exists.
		/// </summary>
		protected virtual void ExecuteStartStatusFX ()
		{
			if (!string.IsNullOrEmpty (Definition.StartTask)) {
				this.taskConfiguredManager.Execute (Definition.StartTask, CombatUnitController.AND (this.targetUnit.squad.UnitController, this.targetUnit.squad.UnitController.viewController, ItemsRootController.Instance.transform, this.stopFXFlag), "Combat");
			}
		}

		/// <summary>
		/// The field is cleared after the flag is raised, so a second Remove does nothing here.
		/// </summary>
		private void EndStatusFX ()
		{
			if(ShowingStatusFX) {
				stopFXFlag.Flag = true;
				stopFXFlag = null;
			}
		}

		/// <summary>
		/// Dead targets keep their count, and Mathf.Max stops the counter from going below zero.
		/// </summary>
		public void UpdateCounter ()
		{
			if (!targetUnit.Dead && HasDuration) {
				this.durationCounter = Mathf.Max(0, this.durationCounter - 1);
			}
		}

		/// <summary>
		/// Runs the result's ApplyTask on the Combat queue and yields each frame until it
		/// completes, so a caller can wait on it as a coroutine.
		/// </summary>
		public virtual IEnumerator PreformApplyTask (StatusResult result)
		{
			TaskStatus taskStatus = taskManager.Execute (result.ApplyTask, "Combat");
			while (!taskStatus.Completed) {
				yield return null;
			}
		}

		/// <summary>
		/// The hook runs first so the hit is shown, and the status is removed afterwards only if
		/// the target's squad is dead.
		/// </summary>
		public void ApplyHit (CombatUnitController target, StatusResult hitResult, bool playAnimation)
		{
			this.OnApplyHit (target, hitResult, playAnimation);
			if (target.Squad.Dead) {
				this.Remove ();
			}
		}

		public virtual void TargetViewDied ()
		{
			Remove ();
		}
		
		/// <summary>
		/// A damage type missing from the buff dictionary gets an empty modifier for that type
		/// rather than null.
		/// </summary>
		public DamageModifier GetModifier (DamageType damageType)
		{
			if (DamageModifiers.ContainsKey (damageType)) {
				return DamageModifiers [damageType];
			}
			
			return DamageModifier.EmptyDamageTypeMod(damageType);
		}

		/// <summary>
		/// Subclass cleanup runs before the stop flag is raised.
		/// </summary>
		public void Remove ()
		{
			OnRemoved ();
			EndStatusFX ();
		}

		/// <summary>
		/// By default a status does nothing per turn and returns null.
		/// </summary>
		public virtual StatusResult Apply ()
		{
			return null;
		}

		protected virtual void OnInit ()
		{
		}

		protected virtual void OnApplyHit (CombatUnitController target, StatusResult hitResult, bool playAnimation)
		{
		}

		protected virtual void OnRemoved ()
		{
		}

		public virtual void TargetModelDied ()
		{
		}
		
		public virtual void TargetViewRevived ()
		{
		}

		public virtual int MinDamageBonus {
			get {
				return Definition.BuffDefinition.MinDamageBonus;
			}
		}
		
		public virtual int MaxDamageBonus {
			get {
				return Definition.BuffDefinition.MaxDamageBonus;
			}
		}
		
		public virtual float CriticalBonus {
			get {
				return Definition.BuffDefinition.CriticalBonus;
			}
		}
		
		public virtual float CriticalWeakness {
			get {
				return Definition.BuffDefinition.CriticalWeakness;
			}
		}
		
		public virtual float PrecisionBonus {
			get {
				return Definition.BuffDefinition.PrecisionBonus;
			}
		}
		
		public virtual float EvasionBonus {
			get {
				return Definition.BuffDefinition.EvasionBonus;
			}
		}
		
		public virtual float DamageMultiplier {
			get {
				return Definition.BuffDefinition.DamageMultiplier;
			}
		}

		public virtual float DamageWeaknessMultiplier {
			get {
				return Definition.BuffDefinition.DamageWeaknessMultiplier;
			}
		}

		public virtual HashSet<string> BuffTypes {
			get {
				return Definition.BuffDefinition.BuffTypes;
			}
		}

		public virtual ResistancesDefinition Resistances {
			get {
				return Definition.BuffDefinition.Resistances;
			}
		}

		public virtual Dictionary<DamageType, DamageModifier> DamageModifiers {
			get {
				return Definition.BuffDefinition.DamageModifiers;
			}
		}

	}
	
	/// <summary>
	/// The outcome of one Apply: the status, its value (the damage dealt, for damage-over-time
	/// statuses) and the task that plays it, which is assigned after construction.
	/// </summary>
	public class StatusResult
	{
		public StatusResult (Status status, int applyValue)
		{
			Status = status;
			ApplyValue = applyValue;
		}

		public Status Status { get; private set; }
		public int ApplyValue { get; private set; }
		public ITask ApplyTask { get; set; }
	}

}
