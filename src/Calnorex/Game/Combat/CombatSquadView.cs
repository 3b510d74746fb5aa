/*
 * Shows one combat squad in the scene. Init builds a health balloon from the squad's unit stats,
 * and the view may also add a resurrect balloon and short-lived skill labels. Death and deploy
 * visibility are mirrored onto the squad's SquadSpot. Each visibility setter combines the caller's
 * flag with squad and combat-manager state. Removing tears down the spot, balloons and labels, and
 * each Remove method nulls its reference so a second call does nothing.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using UnityEngine;

namespace Calnorex.Game.Combat
{
	public class CombatSquadView : Actor
	{
		public GameObject CollidersContainer;
		/// <summary>
		/// Applied to CollidersContainer's active state, so interaction is controlled by enabling
		/// or disabling the colliders.
		/// </summary>
		private bool interactionEnabled;

		[HideInInspector]
		public Team TeamColor;

		[HideInInspector]
		public UnitTeam TeamSide;
		
		[HideInInspector]
		public Vector3 BalloonOffset;

		[HideInInspector]
		public int Level;
		
		[HideInInspector]
		public int MaxLevel;

		public CombatSquad Squad;
		public SquadSpot Spot { get; set; }
		public HealthBalloon HealthBalloon { get; private set; }
		public List<SkillUI> SkillLabels { get; private set; }
		public bool ShowingSkillLabel { get { return SkillLabels != null && SkillLabels.Count > 0; } }
		public ResurrectBalloon ResurrectBalloon { get; private set; }

		private bool dead;
		public  bool Dead
		{
			get { return this.dead; }
			set
			{
				// Only a Spot already assigned receives the value; a Spot set later does not get
				// the current state.
				this.dead = value;
				if (Spot != null) Spot.Dead = this.dead;
			}
		}

		/// <summary>
		/// Resolved from the context on every access rather than cached.
		/// </summary>
		private CombatManager CombatManager { get { return Context.Instance.GetObject<CombatManager>("combatManager"); } }
		private GameItemFacade itemFacade;
		private UnitFacade unitFacade;

		public override bool RequiresContext { get { return false; } }

		public bool InteractionEnabled
		{
			get { return interactionEnabled; }
			set
			{
				interactionEnabled = value;
				UpdateInteractionEnabled();
			}
		}

		protected override void Init()
		{
			base.Init();
			
			itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
			
			// Init reads Squad, BalloonOffset, Level and MaxLevel, so they must be set before it
			// runs; the visibility passed is whatever HealthBalloonVisible last stored, false if
			// it was never called.
			this.HealthBalloon = global::HealthBalloon.Create(transform, this.BalloonOffset, this, Level, MaxLevel, this.SquadMaxHp, healthBalloonVisible);
			this.HealthBalloon.Category = this.Squad.SquadUnit.CategoryMod;
			this.HealthBalloon.Element = this.Squad.SquadUnit.ElementMod;
			
			// Computed once here, so a later change of combat state does not update it.
			this.HealthBalloon.CategoryVisible = !this.Squad.SquadUnit.Definition.IsNonCombatant && this.CombatManager.InDeployingStates;
			// The filter key joins slot and wave indices, e.g. slot 2, wave 1 gives "slot2wave1".
			this.HealthBalloon.AddInteractionFilter(this.Squad.Team, "slot" + this.Squad.SlotIndex + "wave" + this.Squad.WaveIndex);
			Dead = false;

			// Colliders start disabled unless InteractionEnabled was set true before Init.
			UpdateInteractionEnabled();
		}

		private bool healthBalloonVisible;
		public void HealthBalloonVisible(bool visible)
		{
			this.healthBalloonVisible = visible && !this.Squad.SquadUnit.Definition.IsNonCombatant;
			// The Heartless special rule hides the balloon even when it is requested; the stored
			// flag keeps the request without that rule.
			if (this.HealthBalloon != null) this.HealthBalloon.Visible = this.healthBalloonVisible && (CombatManager.RulesManager.SpecialRule != SpecialRule.Heartless);
		}

		public void UpdateHealthBalloonInfo()
		{
			this.HealthBalloon.UpdateInfo(SquadMaxHp, this.Squad.SquadUnit.CategoryMod, this.Squad.SquadUnit.ElementMod);
		}

		private bool deployedVisible;
		public bool DeployedVisible
		{
			set
			{
				this.deployedVisible = value;
				UpdateDeployedVisible();
			}
		}

		private int SquadMaxHp
		{
			get
			{
				return this.Squad.SquadUnit.MaxHp;
			}
		}

		public void UpdateDeployedVisible()
		{
			// Must be called again when the combat state changes, because only the DeployedVisible
			// setter triggers it.
			if (Spot != null) Spot.DeployedVisible = (this.deployedVisible && this.CombatManager.State == CombatState.Deploying && this.Squad.IsUserTeam);
		}
		public void CreateResurrectBalloon()
		{	
			// Created at most once; later calls keep the existing balloon.
			if (this.ResurrectBalloon == null) this.ResurrectBalloon = global::ResurrectBalloon.Create(this.transform, this.Squad, false);
		}
		public void ResurrectBalloonVisible(bool visible)
		{
			if (this.ResurrectBalloon != null) this.ResurrectBalloon.Visible = visible && !this.Squad.SquadUnit.Definition.IsNonCombatant;
		}
		
		private void UpdateInteractionEnabled()
		{
			CollidersContainer.SetActive(interactionEnabled);
		}
		public void SetPosition(Vector3 position)
		{
			this.transform.position = position;
		}
		public Vector3 GetPosition()
		{
			return this.transform.position;
		}
		public void ShowSkillLabel(Vector3 position, Vector3 offset, string sourceName, string skillName, bool immunity, bool evasion)
		{
			if (SkillLabels == null) SkillLabels = new List<SkillUI>();
			SkillLabels.Add(SkillUI.Create(position, offset, sourceName, skillName, immunity, evasion, HandleSkillLabelComplete));
			// Refreshes the balloon so it can react to ShowingSkillLabel becoming true.
			this.HealthBalloon.UpdateVisible();
		}
		private void HandleSkillLabelComplete(SkillUI sender)
		{
			// Invoked by each SkillUI when it completes, so the list holds only active labels.
			if (SkillLabels != null) SkillLabels.Remove(sender);
			if (this.HealthBalloon != null) this.HealthBalloon.UpdateVisible();
		}
		
		public void RemoveSpot()
		{
			if (Spot != null)
			{
				Spot.Remove();
				Spot = null;
			}
		}
		public void RemoveHealthBalloon()
		{
			if (this.HealthBalloon != null) 
			{
				HealthBalloon.Remove();
				HealthBalloon = null;
			}
		}
		public void RemoveResurrectBalloon()
		{
			if (this.ResurrectBalloon != null) 
			{
				ResurrectBalloon.Remove();
				ResurrectBalloon = null;
			}
		}
		protected override void Removing()
		{
			base.Removing();
			RemoveSpot();
			RemoveHealthBalloon();
			RemoveResurrectBalloon();
			if (SkillLabels != null)
			{
				// Only drops the references held here; the labels themselves are not removed.
				SkillLabels.Clear();
				SkillLabels = null;
			}
		}
	}
}
