/*
 * Describes an enemy team as numbered waves of unit entries, each giving slot, unit code, level,
 * optional id, equipment, customization and a mission-target flag. GetUnitIds gathers the ids
 * across all waves. GetTotalXPReward prices every unit through the unit settings and the hero
 * facade and adds the given unit's XP bonus factor. Empty builds a placeholder team with one wave
 * that has no units.
 */
using System.Collections.Generic;

using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Models.Armies;
using UnityEngine;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class TeamDefinition
    {
        public string Name { get; private set; }

        /// <summary>
        /// Keyed by wave index. Nothing requires the keys to be contiguous, so use HasWave instead
        /// of comparing against WavesCount.
        /// </summary>
        public Dictionary<int, TeamWaveDefinition> Waves { get; private set; }

        public int WavesCount { get { return Waves.Count; } }

        public TeamDefinition(string name, Dictionary<int, TeamWaveDefinition> waves)
        {
            Name = name;
            Waves = waves;
        }

        public bool HasWave(int index)
        {
            return Waves.ContainsKey(index);
        }

        /// <summary>
        /// Units without an id are skipped and repeated ids are kept, so the list can be shorter
        /// than the unit count and can hold duplicates.
        /// </summary>
        public List<int> GetUnitIds()
        {
            List<int> result = new List<int>();

            foreach (TeamWaveDefinition wave in Waves.Values)
            {
                foreach (TeamUnitDefinition unit in wave.Units)
                {
                    if (unit.Id != null)
                    {
                        result.Add((int)unit.Id);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches the unit settings and the facade registered as "heroFacade" once. Then, for
        /// every unit, it reads the HeroKillReward for the unit's code at its level, converts it to
        /// a base XP amount and adds it to the total.
        /// </summary>
        public int GetTotalXPReward(Unit userShogun)
        {
            UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
            HeroFacade heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");

            int ret = 0;
            foreach (TeamWaveDefinition wave in Waves.Values)
            {
                foreach (TeamUnitDefinition unit in wave.Units)
                {
                    ITradeValue xpValue = unitSettings.GetUnitDefinition(unit.Code).GetLevelStats(unit.Level).HeroKillReward;
                    ItemInfo baseXPReward = heroFacade.GetUnmodifiedXPReward(xpValue);
                    int? shogunBonus = null;
                    // The bonus is the floor of base times factor and is added only when the
                    // factor is above zero. Base 40 with factor 0.25 adds 40 + 10 = 50; a factor
                    // of 0 adds just 40.
                    if (userShogun.TotalXPRewardBonusFactor > 0)
                    {
                        shogunBonus = Mathf.FloorToInt(baseXPReward.quantity * userShogun.TotalXPRewardBonusFactor);
                    }

                    ret += baseXPReward.quantity + ((shogunBonus != null) ? (int)shogunBonus : 0);
                }
            }

            return ret; 
        }

        public static TeamDefinition Empty()
        {
            // Holds a single empty wave at index 0, so WavesCount is 1 and HasWave(0) is true, but
            // the team has no units.
            return new TeamDefinition("emptyTeam", new Dictionary<int, TeamWaveDefinition>() { { 0, TeamWaveDefinition.Empty() } });
        }
    }

    public class TeamUnitDefinition
    {
        public int? Slot { get; private set; }
        public int Code { get; private set; }
        public int Level { get; private set; }
        public int? Id { get; private set; }
        public IList<int> Equipments { get; private set; }
        public CustomizationInfo Customization { get; private set; }
        public bool MissionTarget { get; private set; }

        public bool HasEquipment
        {
            get { return Equipments != null && Equipments.Count > 0; }
        }

        /// <summary>
        /// Copies the slot and every field of an enemy unit.
        /// </summary>
        public TeamUnitDefinition(int slot, EnemyUnit unit) : this((int?)slot, unit.Code, unit.Level, unit.Id, unit.Equipments, unit.Customization, unit.MissionTarget)
        {

        }

        /// <summary>
        /// Fills in defaults: no id, an empty equipment list, empty customization and not a mission
        /// target.
        /// </summary>
        public TeamUnitDefinition(int? slot, int code, int level) : this(slot, code, level, null, new List<int>(), CustomizationInfo.Empty(), false)
        {
            
        }

        public TeamUnitDefinition(int? slot, int code, int level, int? id, IList<int> equipments, CustomizationInfo customization, bool missionTarget)
        {
            Slot = slot;
            Code = code;
            Level = level;
            Id = id;
            Equipments = equipments;
            Customization = customization;
            MissionTarget = missionTarget;
        }
    }

    public class TeamWaveDefinition
    {
        public int Index { get; private set; }

        public List<TeamUnitDefinition> Units { get; private set; }

        public TeamWaveDefinition(int index, List<TeamUnitDefinition> units)
        {
            Index = index;
            Units = units;
        }

        public static TeamWaveDefinition Empty()
        {
            return new TeamWaveDefinition(0, new List<TeamUnitDefinition>());
        }
    }
}
