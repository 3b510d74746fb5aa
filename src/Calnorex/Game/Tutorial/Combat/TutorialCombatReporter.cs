/*
 * Turns calls from the combat flow into TutorialCombatEventArgs raised on the ReportAction event,
 * so tutorial logic can react to combat moments without the combat code knowing about it. Every
 * reporting method goes through TryReportAction, which does nothing while nobody is subscribed.
 * Some moments carry data, either a plain value or an anonymous object whose property names
 * listeners must read by name.
 */
using System;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Tutorial.Combat
{
    public class TutorialCombatReporter
    {
        /// <summary>
        /// Raised with this reporter as the sender; subscribers get one fresh event-args object per
        /// report.
        /// </summary>
        public event Action<object, TutorialCombatEventArgs> ReportAction;
        
        public void MaxUnitsDeploymentReached()
		{ TryReportAction(TutorialCombatEventArgs.MAX_UNITS_DEPLOYMENT_REACHED); }

        public void NotEnoughTroopsForArena()
        { TryReportAction(TutorialCombatEventArgs.NOT_ENOUGH_TROOPS_FOR_ARENA); }

        public void WarTempleIsEmpty()
        { TryReportAction(TutorialCombatEventArgs.WAR_TEMPLE_IS_EMPTY); }

        public void HighlanderRuleActive()
        { TryReportAction(TutorialCombatEventArgs.HIGHLANDER_RULE_ACTIVE); }

        /// <summary>
        /// The first matching flag wins: a mission that is both multiplayer and deploying defense
        /// reports only MULTIPLAYER_COMBAT_START, and only a mission with neither flag reports
        /// COMBAT_INTRO_ENDED.
        /// </summary>
        public void CombatPresentationEnded(MissionData missionData)
        {
            if (missionData.Multiplayer)
                TryReportAction(TutorialCombatEventArgs.MULTIPLAYER_COMBAT_START);
            else if (missionData.DeployingDefense)
                TryReportAction(TutorialCombatEventArgs.DEFENSE_DEPLOY_START);
            else
                TryReportAction(TutorialCombatEventArgs.COMBAT_INTRO_ENDED);
        }

        public void CombatStarted()
        {
            TryReportAction(TutorialCombatEventArgs.COMBAT_START);
        }
        /// <summary>
        /// Example: a loss reports COMBAT_ENDED with Data holding a boxed false.
        /// </summary>
        public void CombatEnded(bool userWon)
        {
            TryReportAction(TutorialCombatEventArgs.COMBAT_ENDED, userWon);
        }

        public void CombatResultPopupShown(bool userWon)
        {}

        public void CombatResultPopupClosed(bool userWon)
        {}


        public void RoundStarted(int round)
        {
            TryReportAction(TutorialCombatEventArgs.ROUND_START, round);
        }

        public void TurnStarted(int turn, bool userTurn)
        {
            // The payload is an anonymous object with Turn and UserTurn, so a listener cannot cast
            // it to a named type and has to read those properties another way, such as through
            // reflection.
            TryReportAction(TutorialCombatEventArgs.TURN_START, new { Turn = turn, UserTurn = userTurn });
        }

        public void WaveStarted(int waveIdx)
        {}

        public void AttackSelectionStarted(int turn, bool userTurn)
        {
            TryReportAction(TutorialCombatEventArgs.ATTACK_SELECTION_START, new { Turn = turn, UserTurn = userTurn });
        }

        public void UnitAttackStarted(AttackResult result)
        {
            TryReportAction(TutorialCombatEventArgs.ATTACK_STARTED, result);
        }

        public void UnitAttackEnded(AttackResult result)
        {
            TryReportAction(TutorialCombatEventArgs.ATTACK_ENDED, result);
        }

        public void AttackerSelected(Unit attacker)
        {
            TryReportAction(TutorialCombatEventArgs.ATTACKER_SELECTED, new { Attacker = attacker });
        }

        public void AttackTargetSelected(Unit attacker, Unit target)
        {
            // Same anonymous-object shape as AttackerSelected, with Target added.
            TryReportAction(TutorialCombatEventArgs.ATTACK_TARGET_SELECTED, new { Attacker = attacker, Target = target } );
        }

        public void SpellSelected(Spell spell)
        {}

        public void SpellTargetSelected(Spell spell, Unit target)
        {}

        public void SpellCastStarted(Spell spell, AttackResult result)
        {}

        public void SpellCastEnded(Spell spell, AttackResult result)
        {}

        public void RewardChestCreated(int chestId)
        {
            // ChestId is the only property here; RewardChestEnded adds Collected under the same
            // ChestId name, so both reports can be matched to one chest.
            TryReportAction(TutorialCombatEventArgs.REWARD_CHEST_CREATED, new {ChestId = chestId});
        }
        public void RewardChestEnded(int chestId, bool collected)
        {
            TryReportAction(TutorialCombatEventArgs.REWARD_CHEST_ENDED, new { ChestId = chestId, Collected = collected });
        }

        /// <summary>
        /// Matches the task name exactly and case-sensitively; any name other than these four
        /// reports nothing.
        /// </summary>
        public void CreateQte(string taskName)
        {
            switch (taskName)
            {
                case "light":
                    TryReportAction(TutorialCombatEventArgs.LIGHT_QTE_CREATED);
                    break;
                case "heavy":
                    TryReportAction(TutorialCombatEventArgs.HEAVY_QTE_CREATED);
                    break;
                case "precision":
                    TryReportAction(TutorialCombatEventArgs.PRECISION_QTE_CREATED);
                    break;
                case "magic":
                    TryReportAction(TutorialCombatEventArgs.MAGIC_QTE_CREATED);
                    break;
            }
        }

        /// <summary>
        /// Creates the event args only when a handler is attached, so an unsubscribed reporter
        /// allocates nothing; a null data argument is passed through unchanged.
        /// </summary>
        private void TryReportAction(string type, object data = null)
        {
            if (ReportAction != null)
                ReportAction(this, new TutorialCombatEventArgs(type, data));
        }

        public void SquadDeployed()
        { TryReportAction(TutorialCombatEventArgs.SQUAD_DEPLOYED); }

        public void UnitsCardsShown(UnitFacade.UnitType type)
        {}

        public void UnitsCardsClosed()
        {}

        public void SpellCardsShown()
        {}

        public void SpellCardsClosed()
        {}

        public void ShogunPopupShown()
        {}

        public void ShogunPopupClosed()
        {}

        public void AutoCombatStateChanged(bool state) {}
    }
}
