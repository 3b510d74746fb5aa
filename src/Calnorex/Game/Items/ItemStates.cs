/*
 * Defines the string names of item states, plus helpers for names built as "state-suffix". The
 * helpers mirror ItemActions: GetState builds the combined name, and the two Try methods split it
 * back into its prefix and suffix.
 */
using System;

namespace Calnorex.Game.Items
{
    public class ItemStates
    {
        public const String Waiting = "Waiting";

        public const String Producing = "Producing"; 

        public const String Ready = "Ready";

        public const String Upgrading = "Upgrading";
        
        public const String UpgradeReady = "UpgradeReady";

        public const String Transforming = "Transforming";

        public const String Hiding = "Hiding";

        public const String Level = "Level";

        public const String UpgradingLevel = "UpgradingLevel";

        public const String WakingUp = "WakingUp";

		public const String Active = "Active";

        public const String PendingSelection = "PendingSelection";

        public const String Selected = "Selected";

		public const String Unknown = "Unknown";

        public const String EnemyBlocked = "EnemyBlocked";

        public const String Enemy = "Enemy";

        public const String Own = "Own";

        public const String ReadyOwn = "ReadyOwn";

        public const String WaitingAttack = "WaitingAttack";

        public const String UnderAttack = "UnderAttack";

        public const String PendingLose = "PendingLose";

        public const String Hidden = "Hidden";

        /// <summary>
        /// The constant's name differs from its value; comparisons against state names see
        /// "OwnButAttackable".
        /// </summary>
        public const String AttackableOwn = "OwnButAttackable";

        /// <summary>
        /// Builds "name-param", so ("Level", "2") gives "Level-2".
        /// </summary>
        public static string GetState(string name, string param)
        {
            return string.Format("{0}-{1}", name, param);
        }

        /// <summary>
        /// Returns the text after the first dash, so "Level-2" gives "2" and true. With no dash,
        /// the output is null and the result is false. Only the second segment is kept, so "a-b-c"
        /// yields "b".
        /// </summary>
        public static bool TryGetStateSufix(string name, out string param)
        {
            var statestArray = name.Split('-');

			param = statestArray.Length <= 1 ? null : statestArray[1];

			return param != null;       
		}

        /// <summary>
        /// Always assigns a value and returns nothing. "Upgrading-2" gives "Upgrading", and a name
        /// without a dash is returned whole, so "Ready" stays "Ready".
        /// </summary>
        public static void TryGetStatePrefix(string fullName, out string stateName)
		{
			var statestArray = fullName.Split('-');

			stateName = statestArray.Length <= 1 ? fullName : statestArray[0];
        }
    }
}
