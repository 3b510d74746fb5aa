/*
 * Tracks one side of a combat: its team, colour, AI, unit list, current wave index and a
 * skill-point pool capped at 150. The owner must call SetTeam before any wave query and SetAI
 * before turn or autocombat calls, since those members dereference Team and AI directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Models.Combat
{
    public class CombatPlayer
    {
        private CombatPlayer opponent = null;
        public bool CastedSpell;
        public int WaveIdx;
        private List<Unit> units;

        #region Properties

        public CombatPlayer(UnitTeam side, Team teamColor)
        {
            Side = side;
            TeamColor = teamColor;

            WaveIdx = 0;

            this.opponent = null;

            units = new List<Unit>();

            ResetForNewCombat();
        }

        public CombatPlayer Opponent
        {
            get { return opponent; }
            set
            {
                // Assigning the player as its own opponent is ignored, and the previous opponent
                // stays.
                if (value != this)
                {
                    opponent = value;
                }
            }
        }

        public UnitTeam Side { get; private set; }
        public Team TeamColor { get; private set; }
        public TeamDefinition Team { get; private set; }
        public CombatPlayerAI AI { get; private set; }
        public int Sp { get; private set; }
        public int MaxSp { get; private set; }
        /// <summary>
        /// The constructor sets MaxSp to 150, so this never divides by zero; for example, 75 SP
        /// gives 0.5.
        /// </summary>
        public float SpRatio { get { return (float)Sp / (float)MaxSp; } }
        /// <summary>
        /// Returns the live list, so callers that add or remove units change this player's units
        /// directly.
        /// </summary>
        public List<Unit> Units { get { return units; } }

        #endregion

        #region Internal Methods
        
        private void ResetForNewCombat()
        {
            CastedSpell = false;
            MaxSp = 150;
            Sp = 0;
        }

        /// <summary>
        /// Clamps into 0..MaxSp: 140 plus 30 gives 150, and a large negative amount stops at 0.
        /// </summary>
        public void AddSp(int ap)
        {
            Sp = Mathf.Clamp(Sp + ap, 0, MaxSp);
        }

        /// <summary>
        /// Attacks without an SP cost always pass. Otherwise the absolute cost is compared, so a
        /// cost stored as -40 needs at least 40 SP.
        /// </summary>
        public bool HasEnoughSPForAttack(Attack attack)
        {
            return !attack.Definition.HasSpCost || (Sp >= Mathf.Abs(attack.Definition.Sp));
        }

        #endregion 

        #region Public Methods
        
        public void SetTeam(TeamDefinition team)
        {
            this.Team = team;
        }

        public void SetAI(CombatPlayerAI ai)
        {
            this.AI = ai;
        }

        public void RoundStarted()
        {
            CastedSpell = false;
        }

        public void TurnStart(bool useAI)
        {
            if (useAI) AI.TurnStart();
        }

        public void TurnEnded()
        {
            AI.TurnEnded();
        }

        public void ChangedToAutocombat()
        {
            if (!AI.AlreadyAttacked)
            {
                AI.TurnStart();
            }
        }

        /// <summary>
        /// Does not advance WaveIdx; it only checks whether the team has the next index.
        /// </summary>
        public bool HasNextWave()
        {
            return HasWave(WaveIdx + 1);
        }

        public bool HasWave(int waveIndex)
        {
            return Team.HasWave(waveIndex);
        }

        public List<Unit> GetLivingUnits()
        {
            return GetLivingUnits(true);
        }

        public List<Unit> GetLivingUnits(bool includeNonAttackables)
        {
            return CombatUtils.GetLivingUnits(units, includeNonAttackables);
        }
        #endregion
    }
}
