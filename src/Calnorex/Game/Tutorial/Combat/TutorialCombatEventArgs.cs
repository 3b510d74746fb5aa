/*
 * Event arguments the tutorial uses to follow combat. Each instance carries one of the string type
 * constants below plus an optional payload. TargetId exposes that type so listeners can pick the
 * moments they care about, while Name groups them all under one tutorial-combat channel.
 */
using System;
using Calnorex.Commons.Events;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Tutorial.Combat
{
    public class TutorialCombatEventArgs : BasicEventArgs
    {
        /// <summary>
        /// Type values are plain strings, so a listener comparing against one must match its exact
        /// spelling and case.
        /// </summary>
        public const string COMBAT_INTRO_ENDED = "CombatIntroEnded";
        public const string DEFENSE_DEPLOY_START = "DefenseDeployStart";
        public const string MULTIPLAYER_COMBAT_START = "MultiplayerCombatStart";
        public const string COMBAT_START = "CombatStart";
        public const string COMBAT_ENDED = "CombatEnded";

        public const string ROUND_START = "RoundStart";
        public const string TURN_START = "TurnStart";
        public const string ATTACK_SELECTION_START = "AttackSelectionStart";
        public const string ATTACKER_SELECTED = "AttackerSelected";
        public const string ATTACK_TARGET_SELECTED = "AttackTargetSelected";
        public const string ATTACK_STARTED = "AttackStarted";
        public const string ATTACK_ENDED = "AttackEnded";

        public const string SQUAD_DEPLOYED = "SquadDeployed";

        public const string REWARD_CHEST_CREATED = "RewardChestCreated";
        public const string REWARD_CHEST_ENDED = "RewardChestEnded";
        
        public const string MAX_UNITS_DEPLOYMENT_REACHED = "MaxUnitsDeploymentReached";

        public const string NOT_ENOUGH_TROOPS_FOR_ARENA = "NotEnoughTroopsForArena";
        public const string WAR_TEMPLE_IS_EMPTY = "WarTempleIsEmpty";
        public const string HIGHLANDER_RULE_ACTIVE = "HighlanderRuleActive";
        
	    public const string LIGHT_QTE_CREATED = "LightQteCreated";
        public const string HEAVY_QTE_CREATED = "HeavyQteCreated";
        public const string PRECISION_QTE_CREATED = "PrecisionQteCreated";
        public const string MAGIC_QTE_CREATED = "MagicQteCreated";

        public readonly string Type;
        /// <summary>
        /// The payload's type depends on Type: TutorialCombatReporter sends a bool for
        /// COMBAT_ENDED, an int for ROUND_START, an AttackResult for attack start and end, and
        /// anonymous objects for turns, selections and chests; for the rest it is null.
        /// </summary>
        public object Data;

        public TutorialCombatEventArgs(string type, object data = null)
        {
            Type = type;
            Data = data;
        }

        public override string Name
        {
            get { return "TUTORIAL_COMBAT"; }
        }

        public override object TargetId
        {
            get { return Type; }
        }
    }
}
