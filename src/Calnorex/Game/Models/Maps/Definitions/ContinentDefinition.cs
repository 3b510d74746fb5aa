/*
 * Defines a continent of a map and owns its territories keyed by territory code, linking each
 * added territory back to it and picking out the main territory. The map link, the chest
 * constraint and both locks are set after construction; MapDefinition.AddContinent sets Map.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Game.Models.Maps.Definitions
{

    public class ContinentDefinition
    {
        private Dictionary<int, TerritoryDefinition> territories = new Dictionary<int, TerritoryDefinition>();

        public ContinentDefinition(int code, string name, int maxAttacks, Int32[] attackWaves, Int32 waveIndexCode, Boolean isIsland)
        {
            this.Code = code;
            this.Name = name;
            this.MaxAttacks = maxAttacks;
            this.AttackWaves = attackWaves;
            this.WaveIndexCode = waveIndexCode;
            this.IsIsland = isIsland;
        }

        public int Code { get; private set; }
        public string Name { get; private set; }
        public int MaxAttacks { get; private set; }
        public Int32[] AttackWaves { get; private set; }
        public Int32 WaveIndexCode { get; private set; }
        public Boolean IsIsland { get; private set; }
        public ChestConstraint ChestConstraint { get; set; }
        public TerritoryDefinition MainTerritory { get; private set; }
        public MapDefinition Map { get; set; }
        public Lock SealLock { get; set; }
        public Lock VisibilityLock { get; set; }

        public void AddTerritory(TerritoryDefinition territory)
        {
            // Adding a second territory with the same code throws ArgumentException before the
            // back-link is set.
            this.territories.Add(territory.Code, territory);
            territory.Continent = this;
            // When several territories have a main mission type with BroadMain set, the last one
            // added becomes MainTerritory; MainMission and its Type must be non-null.
            if (territory.MainMission.Type.BroadMain) this.MainTerritory = territory;
        }

        public IEnumerable<TerritoryDefinition> GetTerritories()
        {
            return territories.Values;
        }

        public TerritoryDefinition GetTerritory(int code)
        {
            TerritoryDefinition result;
            if (territories.TryGetValue(code, out result)) return result;
            // Unknown codes throw instead of returning null.
            throw new Exception("Territory " + code + " does not belongs to continent " + this.Code);
        }
    }
}
