/*
 * Ties one combat unit's model, controller, view and interaction strategy together, and each of
 * them gets a back-reference to this squad. SetInitialPosition must run first, because it sets the
 * slot holder, the combat position and the off-screen position that later placement relies on.
 * SetWalkInInitialPos, WalkIn and WalkOut move the unit between positions, and they turn view
 * interaction off while it moves. GetHit turns a hit result into floating labels, health updates
 * or death handling. Remove tears down the view and controller and drops the manager link.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Calnorex.Commons.Actors;
using Calnorex.Commons.Events;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;

using Calnorex.Game;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Combat
{
    public class CombatSquad : IActorController, IScreenTargetable
	{
        /// <summary>
        /// Extra distance past the combat bounds, used by SetInitialPosition to place the squad
        /// off-screen.
        /// </summary>
        private const int OUT_OF_BOUNDS_OFFSET = 8;
        private const int DIST_TO_BE_ATTACKED = 3;
        
        private InterpretSoundEvent interpretSoundEvent;
        private CoroutineRunner coroutineRunner;
        private UnitFacade unitFacade;
        private PopupManager popupManager;
        private CombatViewSettings combatViewSettings;

        private SquadsManager squadsManager;
        private Unit squadUnit;
        private CombatSquadView view;
        private SquadInteractionStrategy strategy;
        private UnitTeam team;
        private Action<CombatSquad> onSquadIn;
        private Action<CombatSquad> onSquadOut;

        /// <summary>
        /// Logical squad position, kept apart from the view's own position; InCombatPosition and
        /// the label anchors read it.
        /// </summary>
        private Vector3 position;
		
        /// <summary>
        /// CombatManager is reached through squadsManager, so the team colour lookup below needs a
        /// non-null squadsManager.
        /// </summary>
        public CombatSquad(SquadsManager squadsManager, Unit squadUnit, CombatUnitController unitController, CombatSquadView view, SquadInteractionStrategy strategy, UnitTeam team, Action<CombatSquad> onSquadIn, Action<CombatSquad> onSquadOut)
        {
            position = Vector3.zero;
            this.squadsManager = squadsManager;
            this.squadUnit = squadUnit;
            UnitController = unitController;
			this.view = view;
            this.strategy = strategy;
            this.team = team;
            this.onSquadIn = onSquadIn;
            this.onSquadOut = onSquadOut;

            // These back-references let the model, controller, view and strategy reach this squad.
            squadUnit.squad = this;
            UnitController.Squad = this;
            this.view.Squad = this;

            strategy.Controller = this;
            
            // The user's colour goes to units on the user's side; every other unit gets the
            // opponent's colour.
            view.TeamColor = squadUnit.Team == CombatManager.User.Side ? CombatManager.User.TeamColor : CombatManager.Opponent.TeamColor;
            view.TeamSide = this.team;

            // Shared services are resolved by name from the global Context.
            interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
            coroutineRunner = Context.Instance.GetObject<CoroutineRunner>("coroutineRunner");
            unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
            popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
            combatViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
        }

        public bool Initialized
        {
            get
            {
                return true;
            }
        }

        #region IScreenTargetable Implementation

        /// <summary>
        /// Delegates to the health balloon; returns zero once RemoveView has cleared the view or
        /// when no balloon exists.
        /// </summary>
        public Vector2 GetScreenPosition(Vector3 offset)
        {
			if(null != view && null != view.HealthBalloon)
			{
				Vector2 pos = view.HealthBalloon.GetScreenPosition(offset);
				return pos;
			}
			
            return (Vector3)Vector3.zero;
        }
        #endregion IScreenTargetable Implementation

        public SquadsManager SquadsManager { get { return squadsManager; } }
        /// <summary>
        /// Becomes null after Remove clears squadsManager, and CombatBounds then also yields null.
        /// </summary>
        public CombatManager CombatManager { get { return SquadsManager != null ? SquadsManager.CombatManager : null; } }
        private Rectangle CombatBounds { get { return CombatManager == null ? null : CombatManager.TerrainManager.CombatBounds; } }
        
        public Unit SquadUnit { get { return squadUnit; } }
        public UnitViewDefinition UnitViewDef { get { return SquadUnit.Definition.ViewDefinition; } }

        public CombatUnitController UnitController { get; private set; }
		public CombatSquadView View { get { return view; } }
        public UnitTeam Team { get { return team; } }
		/// <summary>
		/// Any team other than Attacker maps to Attacker.
		/// </summary>
		public UnitTeam OpponentTeam { get { return team == UnitTeam.Attacker ? UnitTeam.Defender : UnitTeam.Attacker; } }
		public bool IsUserTeam { get { return CombatManager.IsUserTeam(team); } }
		public bool Dead { get { return SquadUnit.Dead; } }
        public int SlotIndex { get; private set; }
        public int WaveIndex { get; private set; }
        
        public void SetPosition(Vector3 newPos) { position = newPos; }
        public Vector3 GetPosition() { return position; }
        
        public Transform SquadHolder { get; private set; }
		public Vector3 InitialPosition { get; private set; }
		public Vector3 OutOfScenePosition { get; private set; }
		/// <summary>
		/// True only after the logical position has been set to InitialPosition, by
		/// SetWalkInInitialPos(null) or at the end of WalkIn.
		/// </summary>
		public bool InCombatPosition { get { return GetPosition () == InitialPosition; } }
		
		public bool IsMeleeAttacker
		{
			get { return squadUnit.AttackType == AttackType.Melee; }
		}
		
		public bool IsHero
		{
			get { return CombatManager.IsHero(squadUnit); }
		}
		
		public void SetInitialPosition(int slotIndex, int waveIndex, Transform squadHolder)
        {
			SlotIndex = slotIndex;
			WaveIndex = waveIndex;
			SquadHolder = squadHolder;
			
			// The slot holder position plus the unit type's view offset.
			InitialPosition = squadHolder.position + squadUnit.Definition.ViewDefinition.PositionOffset;
            // Shifts along x only, relative to InitialPosition: an attacker with
            // CombatBounds.Right 20 moves +28, and a defender with Left -20 moves -28.
            OutOfScenePosition = InitialPosition + new Vector3(squadUnit.Team == UnitTeam.Attacker ? CombatBounds.Right + OUT_OF_BOUNDS_OFFSET : CombatBounds.Left - OUT_OF_BOUNDS_OFFSET, 0, 0);

            // The view starts at the bare holder position, without the unit's PositionOffset.
            view.SetPosition(squadHolder.position);
			LookAtOpponentSide(false);
		}

        /// <summary>
        /// A non-null start point reports movement to the manager and leaves interaction off until
        /// WalkIn finishes. Null places the squad at its slot at once, idle and interactive.
        /// </summary>
        public void SetWalkInInitialPos(Vector3? fromPosition)
        {
            if (fromPosition != null)
            {
                squadsManager.SquadStartedMoving(this);
                
                SetPosition(fromPosition.Value);
                view.InteractionEnabled = false;
            }
            else
            {
                SetPosition(InitialPosition);
                view.InteractionEnabled = true;
            }

            // A dead unit keeps its controller untouched, but the logical position above is still
            // updated.
            if (!Dead)
            {
                LookAtOpponentSide(false);
                if (fromPosition != null)
                {
                    UnitController.SetPosition(fromPosition.Value);
                }
                else
                {
                    UnitController.SetPosition(InitialPosition);
                    UnitController.Idle();
                }
            }
        }

        /// <summary>
        /// With a start point, a living unit walks to InitialPosition. A dead one adds no task, so
        /// the wait ends at once, and the position and interaction are still restored. onSquadIn
        /// fires in both cases.
        /// </summary>
        public IEnumerator WalkIn(Vector3? fromPosition)
		{
			if(fromPosition != null)
			{
                List<TaskStatus> walkTasks = new List<TaskStatus>();
				if(!Dead)
				{
					UnitController.SetPosition(fromPosition.Value);
					walkTasks.Add(UnitController.Walk(InitialPosition));
				}
				
                // Steps the nested enumerator by hand and yields one frame per step, so callers
                // need no extra StartCoroutine.
                IEnumerator walking = WaitForWalkComplete(walkTasks);
                while (walking.MoveNext())
                {
                    yield return null;
                }
                
                SetPosition(InitialPosition);
                view.InteractionEnabled = true;
			}
			
			if(onSquadIn != null)
				onSquadIn(this);
		}

		/// <summary>
		/// Interaction stays disabled afterwards, and the logical position is not updated to the
		/// target.
		/// </summary>
		public IEnumerator WalkOut(Vector3 targetPosition)
		{
            view.InteractionEnabled = false;
            
            List<TaskStatus> walkTasks = new List<TaskStatus>();
            walkTasks.Add(UnitController.Walk(targetPosition));

            IEnumerator walking = WaitForWalkComplete(walkTasks);
            while (walking.MoveNext())
            {
                yield return null;
            }

			if(onSquadOut != null)
				onSquadOut(this);
		}
		
		/// <summary>
		/// Polls every frame and drops completed tasks, looping backwards so removal doesn't skip
		/// entries. An empty list ends without yielding. A single task that is already complete is
		/// removed on the first pass and costs one frame.
		/// </summary>
		private static IEnumerator WaitForWalkComplete( List<TaskStatus> walkTasks)
        {
            while (walkTasks.Count > 0)
            {
                for (int i= walkTasks.Count-1; i >= 0; i--)
                {
                    var skillStatus = walkTasks[i];
                    if (skillStatus.Completed)
                        walkTasks.Remove(skillStatus);
                }
                yield return null;
            }
        }
		
		public void Undeploy()
		{
			CombatManager.UndeploySquad(this);
		}
		
		/// <summary>
		/// Only the user's squads react, and only outside auto combat.
		/// </summary>
		public void SendSquad()
		{
			if(IsUserTeam && !CombatManager.AutoCombat)
			{
            	interpretSoundEvent.NotifyEvent("Fx", "Combat.UI.SelectTarget");
			    view.Spot.SendSquad();
			}
		}
        
        public void DoneWalkingBack()
        {
            if(view.HealthBalloon != null)
            {
                view.HealthBalloon.UpdateVisible();
            }
        }

		/// <summary>
		/// The offset is the attack's DistanceMod plus the attacker-to-target relation distance, or
		/// the default when there is none. Example: a defender target at view x=10 with DistanceMod
		/// 0.5 and distance 2 gives x=7.5; non-defenders get the offset to the right instead.
		/// </summary>
		public Vector3 GetAttackPosition(CombatSquad attacker, Attack attack)
		{
			CombatViewRelationOpponentDefinition opponentRelationDef = attacker.SquadUnit.ViewRelationType != null ? attacker.SquadUnit.ViewRelationType.GetRelation(squadUnit.ViewRelationType) : null;
			float distanceOffset = attack.Definition.View.DistanceMod + (opponentRelationDef != null ? opponentRelationDef.Distance : combatViewSettings.DefaultDistance);
			return view.GetPosition() + distanceOffset * (Team != UnitTeam.Defender ? Vector3.right : Vector3.left);
		}

		/// <summary>
		/// Sets the round flag, then refreshes the spot's ready marker from CanAttack.
		/// </summary>
		public void SetSquadAttacked(bool attacked)
        {
            squadUnit.AttackedThisRound = attacked;
            UpdateReadyState();
		}
		
		public void UpdateReadyState()
		{
			if(view != null && view.Spot != null)
				view.Spot.Ready = squadUnit.CanAttack;
		}

        public void UpdateSpotState()
        {
            if (view != null && view.Spot != null)
                view.Spot.UpdateState();
        }
        
        public void SetDeployed(bool deployed)
        {
            if(view != null)
                view.DeployedVisible = deployed;
        }

        /// <summary>
        /// Null and zero damage skip the pre-hit reaction.
        /// </summary>
        public void HitViewStarted(int? damage)
        {
            if(damage.HasValue && damage.Value != 0)
            {
                UnitController.PreGetHit(damage.Value);
            }
        }
        /// <summary>
        /// The first matching branch wins: evasion, then immunity without damage, then damage.
        /// Status effects and the dead checks that follow run whatever branch was taken.
        /// </summary>
        public void GetHit(HitResult hit, HashSet<DamageType> damageTypes, bool showDamageTypeName)
        {
            if(hit.IsEvaded)
            {
                ShowEvasionUI();
            }
            else if(hit.IsImmune && !hit.Damage.HasValue)
            {
                ShowImmunityUI();
            }
            else if(hit.Damage.HasValue)
            {
                // The anchor is the view position or the logical position, depending on the unit's
                // view definition.
                Vector3 pos = UnitViewDef.UseSquadViewPos ? view.GetPosition() : GetPosition();
                // Linq First() throws on an empty set, so damaged hits need at least one damage
                // type.
                HPDamage.Create(pos, UnitViewDef.HealthBalloonOffset, hit.Damage.Value, hit.Critical, damageTypes.First(), showDamageTypeName);

                if (Dead)
                {
                    View.HealthBalloonVisible(false);
                    View.Dead = true;
                    CombatManager.HUDController.SquadDied(this);
                    // The reward chest is only for non-user squads that cannot come back through
                    // lives.
                    if (!squadUnit.squad.IsUserTeam && !squadUnit.CanReviveByLives)
                        CombatManager.CreateRewardChest(squadUnit.squad);
                    UnitController.Die();
                }
                else
                {
                    UpdateCurrentHP();
                }
            }
            
            SquadUnit.ApplyNewStatusFX();
            // Also runs for a squad that was already dead, or when no damage was shown.
            if(Dead)
            {
                SquadUnit.UnitViewDied();
                if(!SquadUnit.CanResurrect)
                {
                    View.InteractionEnabled = false;
                }
                if(IsUserTeam && squadUnit.CanResurrectByGems)
                {
                    View.CreateResurrectBalloon();
                }
            }
        }
        
        public void UpdateCurrentHP()
        {
            View.HealthBalloon.Health = SquadUnit.Hp;
        }
        
        public bool Animating() { return Animating(false); }
        /// <summary>
        /// A dead controller counts as not animating unless includeDead is set.
        /// </summary>
        public bool Animating(bool includeDead)
        {
            if(!UnitController.Dead || includeDead)
            {
                if(UnitController.Animating)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns a new list each call, holding either the controller's single view or nothing.
        /// </summary>
        public List<ActorViewController> GetViewControllers(bool includeDead)
        {
            if (!UnitController.Dead || includeDead)
            {
                List<ActorViewController> viewControllers = new List<ActorViewController>();
                viewControllers.Add(UnitController.viewController);
				return viewControllers;
            }
            return new List<ActorViewController>();
        }

        /// <summary>
        /// Faces the holder's forward, so SquadHolder must already be set by SetInitialPosition.
        /// </summary>
        public void LookAtOpponentSide(bool animated)
		{
			if(!UnitController.Dead)
				UnitController.LookAtDirection(SquadHolder.forward,animated);
		}
        
        /// <summary>
        /// The label shows the unit's own view-definition name; the two last flags mark immunity
        /// versus evasion.
        /// </summary>
        public void ShowImmunityUI()
        {
            ViewDefinition skillViewDef = this.CombatManager.ViewSettings.GetViewDefinition(squadUnit.Definition.Code);
            View.ShowSkillLabel(UnitViewDef.UseSquadViewPos ? view.GetPosition() : GetPosition(), UnitViewDef.HealthBalloonOffset, skillViewDef.Name, String.Empty, true, false);
        }

        public void ShowEvasionUI()
        {
            ViewDefinition skillViewDef = this.CombatManager.ViewSettings.GetViewDefinition(squadUnit.Definition.Code);
            View.ShowSkillLabel(UnitViewDef.UseSquadViewPos ? view.GetPosition() : GetPosition(), UnitViewDef.HealthBalloonOffset, skillViewDef.Name, String.Empty, false, true);
        }

        public void ShowSkillUI(string sourceName, string skillName)
        {
            View.ShowSkillLabel(UnitViewDef.UseSquadViewPos ? view.GetPosition() : GetPosition(), UnitViewDef.HealthBalloonOffset, sourceName, skillName, false, false);
        }

        /// <summary>
        /// Clears the manager's manual and auto-combat targets only when they point at this squad,
        /// then informs the model.
        /// </summary>
        public void SquadModelDied()
        {
            View.Spot.Hide();
            if(squadsManager.TargetSquad == this)
            {
                squadsManager.ClearTargetSquad();
            }
            if(squadsManager.AutoCombatTarget == this)
            {
                squadsManager.ClearAutoCombatTarget();
            }
            squadUnit.UnitModelDied();
        }

        /// <summary>
        /// Returns null when the controller is another type or has been cleared by Remove.
        /// </summary>
        public T GetUnitController<T>() where T: CombatUnitController
		{
			if (UnitController is T)
				return (T)UnitController;
			return null;
        }
        
        /// <summary>
        /// A second call does nothing because view is nulled.
        /// </summary>
        public void RemoveView()
        {
            if(view != null)
            {
                view.Remove();
                view = null;
            }
        }

        /// <summary>
        /// After this, CombatManager and CombatBounds resolve to null.
        /// </summary>
        public void Remove()
        {
            RemoveView();
            if(UnitController != null)
                UnitController.Remove();
            UnitController = null;
            squadsManager = null;
        }
        
        #region IActorController Implementation
        public BasicEventManager EventManager { get; set; }

        /// <summary>
        /// These actor members are no-ops or fixed values here; position goes through
        /// SetPosition(Vector3) instead.
        /// </summary>
        public void SetId(int id) {}
        public void SetView(ActorViewController newView) { }
        public void SetVisible(bool visible) {}
        public void AddPosition(Vector3 newPosition) {}

        public Vector3 Center { get { return Vector3.zero; } }
        public Transform CenterAnchor { get { return null; } }
        public Transform Anchor { get { return null; } }
        public int Width { get { return 0; } }
        public int Depth { get { return 0; } }
        public int X { get { return 0; } }        
        public int Y { get { return 0; } }

        public void SetPosition(TilePosition newPos) { }
        public void SetPosition(Index2 newPos) { }
        #endregion IActorController Implementation
        
		#region IInteractionStrategyController Implementation
        /// <summary>
        /// A strategy that is not a SquadInteractionStrategy is stored as null.
        /// </summary>
        public InteractionStrategy InteractionStrategy { get { return strategy; } set { strategy = value as SquadInteractionStrategy; } }
        #endregion IInteractionStrategyController Implementation
    }
}
