/*
 * Builds the terrain view for a combat by layering matching entries from a list of terrain
 * definitions, and also holds grid size, a prefab path, default music and default task names. The
 * mission-based lookup starts from an empty definition and calls OverrideWith on it for each
 * matching entry. It does this in four passes: mission type, continent, territory, then mission
 * code. The territory-code lookup instead returns the first entry whose code matches, with no
 * layering. The constructor fixes the terrain list and the other settings, which are exposed
 * read-only.
 */
using System;
using System.Collections.Generic;

using Calnorex.Game.Models.Combat;


namespace Calnorex.Game.Models.Units.Definitions
{
    public class CombatTerrainsDefinition
    {
        /// <summary>
        /// Stored as passed in. Both lookups scan it in list order, so entry order decides which
        /// match OverrideWith sees first within a pass and which entry the territory lookup
        /// returns.
        /// </summary>
        private List<CombatTerrainDefinition> terrainsDef;
        public int Width         { get; private set; }
        public int Height        { get; private set; }
        public string PrefabsPath {get;private set;}
        public List<string> DefaultMusics { get; private set; }
        public string DefaultWalkSquadInTask { get; private set; }
        public string DefaultWalkSquadOutTask { get; private set; }
        public string DefaultWavePresentationTask { get; private set; }
        public string DefaultPresentBattlefieldTask { get; private set; }
        public string NoPresentationTask { get; private set; }

        public int TerrainsCount { 
            get { 
                return terrainsDef.Count; 
            }
        }
               
        public CombatTerrainsDefinition(int width,
                                        int height,
                                        string prefabsPath,
                                        List<string> defaultMusics,
                                        string defaultWalkSquadInTask,
                                        string defaultWalkSquadOutTask,
                                        string defaultWavePresentationTask,
                                        string defaultPresentBattlefieldTask,
                                        string noPresentationTask,
                                        List<CombatTerrainDefinition> terrains)
        {
            Width = width;
            Height = height;
            PrefabsPath = prefabsPath;
            DefaultMusics = defaultMusics;
            DefaultWalkSquadInTask = defaultWalkSquadInTask;
            DefaultWalkSquadOutTask = defaultWalkSquadOutTask;
            DefaultWavePresentationTask = defaultWavePresentationTask;
            DefaultPresentBattlefieldTask = defaultPresentBattlefieldTask;
            NoPresentationTask = noPresentationTask;            
            terrainsDef = terrains;
        }

        /// <summary>
        /// Always returns a definition, never null; when nothing matches, the Empty() result comes
        /// back untouched. The passes run in a fixed order and each applies every matching entry,
        /// so moving a loop changes the order in which OverrideWith receives entries.
        /// </summary>
        public CombatTerrainDefinition GetTerrainViewDefinition(MissionData missionData)
        {            
            CombatTerrainDefinition view = CombatTerrainDefinition.Empty();

            // A null or empty mission type skips this pass. Otherwise mission types match ignoring
            // case, so "Siege" and "siege" are the same, and entries with no mission type never
            // match.
            if(!string.IsNullOrEmpty(missionData.MissionType))
            {
                foreach(CombatTerrainDefinition terrain in terrainsDef)
                {
                    if(!string.IsNullOrEmpty(terrain.MissionType) && terrain.MissionType.ToLower() == missionData.MissionType.ToLower())
                    {
                        view.OverrideWith(terrain);
                    }
                }
            }

            foreach (CombatTerrainDefinition terrain in terrainsDef)
            {         
                // Entries with a null continent code are skipped, even when the mission's
                // continent code is also null.
                if (terrain.ContinentCode != null && terrain.ContinentCode == missionData.ContinentCode)
                {                    
                    view.OverrideWith(terrain);                    
                }
            }


            foreach (CombatTerrainDefinition terrain in terrainsDef)
            { 
                if (terrain.TerrainCode != null && terrain.TerrainCode == missionData.TerritoryCode)
                {                    
                    view.OverrideWith(terrain);
                }
            }

            // Mission-code entries run last, and the whole pass is skipped when the mission has no
            // code.
            if (missionData.MissionCode != null)
            {
                foreach (CombatTerrainDefinition terrain in terrainsDef)
                {
                    if (terrain.MissionCode != null && terrain.MissionCode == missionData.MissionCode.Value)
                    {
                        view.OverrideWith(terrain);
                    }
                }
            }

            return view;
        }

        /// <summary>
        /// Returns the first entry whose terrain code equals territoryCode, as stored rather than
        /// layered, or null when none matches, so callers must check for null.
        /// </summary>
        public CombatTerrainDefinition GetTerrainViewDefinition(int territoryCode)
        {            
            foreach (CombatTerrainDefinition terrain in terrainsDef)
            {
                if (terrain.TerrainCode != null)
                {
                    if (terrain.TerrainCode.Value == territoryCode)
                    {
                        return terrain;
                    }
                }
            }
            return null;
        }
    }
}
