/*
 * Turns the combat terrains view config DTO into two settings objects, CombatTerrainsViewSettings
 * and CustomCombatSettings. Map works through the DTO one group at a time. Each group uses a
 * mapper fetched once from MapperFactory, and the results go into local lists and name-keyed
 * dictionaries. The rooms definition built early is passed to MapTerrain, which looks up every
 * wave's room names in it, so the rooms must be complete before any terrain is read. Map yields
 * once between the two halves and assigns both settings only on its last lines, so an exception in
 * any mapper leaves neither one set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using Calnorex.Game.Settings.Combat;

namespace Calnorex.Game.Settings.Parsers
{
    public class CombatTerrainsViewSettingsParser : BaseSettingsParser<CombatTerrainsViewConfigDto>
    {
        /// <summary>
        /// The path goes unchanged to BaseSettingsParser; the constructor keeps no state of its
        /// own.
        /// </summary>
        public CombatTerrainsViewSettingsParser(string path) : base(path)
        {
        }

        /// <summary>
        /// Runs as a coroutine: rooms, continents and camera nodes first, as the terrains refer to
        /// the rooms; the terrain views and the custom combats are added to the model at the end.
        /// </summary>
        protected override IEnumerator Map(CombatTerrainsViewConfigDto config, ParserContext context)
        {
            // Custom combats are keyed by name; a duplicate name throws on Add.
            var customCombats = new Dictionary<string, CustomCombatDefinition>();
            // Each mapper is fetched once before its loop and reused for every DTO of that group.
            var customCombatMapper = MapperFactory.Get<CustomCombatMapper>();
            foreach (CustomCombatDto combatDto in config.CustomCombats)
            {
                var customCombat = customCombatMapper.Map(combatDto);
                customCombats.Add(customCombat.Name, customCombat);
            }

            // A room without its own position or size takes the default one.
            Vector3 defaultPosition = string.IsNullOrEmpty(config.Rooms.DefaultPosition) ? Vector3.zero : CsvHelper.GetVector3(config.Rooms.DefaultPosition);
            // An unset or empty attribute skips CsvHelper.GetVector3 and falls back to
            // Vector3.zero, so a file without DefaultSize passes a zero vector on as the default
            // size.
            Vector3 defaultSize = string.IsNullOrEmpty(config.Rooms.DefaultSize) ? Vector3.zero : CsvHelper.GetVector3(config.Rooms.DefaultSize);
            var rooms = new List<CombatRoomDefinition>();
            var roomMapper = MapperFactory.Get<CombatRoomMapper>();
            foreach (CombatRoomDto roomDto in config.Rooms.Rooms)
            {
                // Every room receives the same PrefabsPath and the same two defaults, and the
                // rooms stay in file order.
                rooms.Add(roomMapper.Map(roomDto, config.Rooms.PrefabsPath, defaultPosition, defaultSize));
            }
            // The definition keeps the path and the defaults next to the rooms; this object is
            // what MapTerrain later searches for wave rooms.
            var roomsDefinition = new CombatRoomsDefinition(config.Rooms.PrefabsPath, defaultPosition, defaultSize, rooms);

            var continents = new List<CombatContinentDefinition>();
            var continentMapper = MapperFactory.Get<CombatContinentMapper>();
            foreach (CombatContinentDto continentDto in config.Continents.Continents)
            {
                // Each continent receives the shared LockedIconName, which is also kept on the
                // continents definition.
                continents.Add(continentMapper.Map(continentDto, config.Continents.LockedIconName));
            }
            var continentsDefinition = new CombatContinentsDefinition(config.Continents.LockedIconName, continents);

            // Camera nodes are keyed by name; a duplicate name throws on Add.
            var nodes = new Dictionary<string, CombatCameraNodeDefinition>();
            var nodeMapper = MapperFactory.Get<CombatCameraNodeMapper>();
            foreach (CombatCameraNodeDto nodeDto in config.CameraNodes.Nodes)
            {
                var node = nodeMapper.Map(nodeDto);
                nodes.Add(node.Name, node);
            }
            // DefaultCenters is one delimited string; CsvHelper.GetStrings splits it, and the
            // result is copied into a new list.
            var nodesDefinition = new CombatCameraNodesDefinition(new List<string>(CsvHelper.GetStrings(config.CameraNodes.DefaultCenters)), nodes);
            // Hands control back once to whatever drives this enumerator, splitting the work into
            // two steps; at this point the rooms are complete for the terrain loop.
            yield return null;

            var terrains = new List<CombatTerrainDefinition>();
            foreach (CombatTerrainDto terrainDto in config.Terrains.Terrains)
            {
                // Terrains use the terrains' own PrefabsPath, not the rooms' one, and all of them
                // share the single rooms definition.
                terrains.Add(MapTerrain(terrainDto, config.Terrains.PrefabsPath, roomsDefinition));
            }
            CombatTerrainsDto terrainsDto = config.Terrains;
            // DefaultMusics is split in the same way as DefaultCenters; the width, the height and
            // the default task names pass through unchanged.
            var terrainsDefinition = new CombatTerrainsDefinition(terrainsDto.Width, terrainsDto.Height, terrainsDto.PrefabsPath,
                new List<string>(CsvHelper.GetStrings(terrainsDto.DefaultMusics)), terrainsDto.DefaultWalkSquadInTask, terrainsDto.DefaultWalkSquadOutTask,
                terrainsDto.DefaultWavePresentationTask, terrainsDto.DefaultPresentBattlefieldTask, terrainsDto.NoPresentationTask, terrains);

            context.Settings = new CombatTerrainsViewSettings(roomsDefinition, continentsDefinition, nodesDefinition, terrainsDefinition);
            // The custom combats are mapped first but stored only here, after the view settings.
            context.Settings = new CustomCombatSettings(customCombats);
        }

        /// <summary>
        /// The rooms that the waves name are looked up in the rooms read before; a terrain without
        /// waves has an empty set, which overrides nothing.
        /// </summary>
        private static CombatTerrainDefinition MapTerrain(CombatTerrainDto source, string prefabsPath, CombatRoomsDefinition roomsDefinition)
        {
            // Starting from Empty keeps waves non-null for a terrain whose DTO has no waves
            // element.
            CombatTerrainWavesDefinition waves = CombatTerrainWavesDefinition.Empty();
            CombatTerrainWavesDto wavesDto = source.Waves;
            if (wavesDto != null)
            {
                // Five room-name fields (rooms, room exits, last rooms, last room exits and boss
                // rooms) each go through the static ParseRooms against the same rooms definition;
                // the placeholders and task names are copied as they are.
                waves = new CombatTerrainWavesDefinition(wavesDto.UnitsPlaceholders, wavesDto.BossUnitsPlaceholders,
                    wavesDto.RoomPresentationTask, wavesDto.BossRoomPresentationTask,
                    CombatTerrainWaveMapper.ParseRooms(wavesDto.Rooms, roomsDefinition), CombatTerrainWaveMapper.ParseRooms(wavesDto.RoomExits, roomsDefinition),
                    CombatTerrainWaveMapper.ParseRooms(wavesDto.LastRooms, roomsDefinition), CombatTerrainWaveMapper.ParseRooms(wavesDto.LastRoomExits, roomsDefinition),
                    CombatTerrainWaveMapper.ParseRooms(wavesDto.BossRooms, roomsDefinition));
                var waveMapper = MapperFactory.Get<CombatTerrainWaveMapper>();
                // A null Waves list is replaced with an empty one, so the loop runs zero times;
                // otherwise the waves are appended in file order.
                foreach (CombatTerrainWaveDto waveDto in wavesDto.Waves ?? new List<CombatTerrainWaveDto>())
                {
                    waves.AddWave(waveMapper.Map(waveDto, roomsDefinition));
                }
            }
            // As a room's, a set prefab is appended to the terrains' prefabsPath; none stays null, overriding nothing.
            string prefab = !string.IsNullOrEmpty(source.Prefab) ? prefabsPath + source.Prefab : null;
            // Plain concatenation adds no separator: prefabsPath "Terrains/" with Prefab "Dunes"
            // gives "Terrains/Dunes", while "Terrains" would give "TerrainsDunes". Every other
            // field is copied from the DTO as it is.
            return new CombatTerrainDefinition(source.ContinentCode, source.TerrainCode, source.MissionCode, source.MissionType, prefab,
                source.Objective, source.CenterNode, source.PresentBattlefield, source.WalkInTask, source.WalkOutTask, source.WavePresentationTask,
                source.PresentBattlefieldTask, source.PreVictoryTask, source.VictoryTask, source.Music, source.AmbienceSound, source.VictorySound,
                source.DefeatSound, source.CriticalHitSound, source.HitSound, waves);
        }
    }
}
