using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using Calnorex.Game.Settings.Views;

namespace Calnorex.Game.Settings.Parsers
{
    public class CombatTerrainsViewSettingsParser : BaseSettingsParser<CombatTerrainsViewConfigDto>
    {
        public CombatTerrainsViewSettingsParser(string path) : base(path)
        {
        }

        /// <summary>
        /// Runs as a coroutine. Each mapper's Map is yielded so the parser resumes only after that
        /// entry finishes, and the built definition is registered in the context once at the end.
        /// </summary>
        protected override IEnumerator Map(CombatTerrainsViewConfigDto config, ParserContext context)
        {
            // Custom combats are keyed by Name. Dictionary.Add throws on a duplicate name, which
            // stops the parse, so names must be unique in the config.
            var customCombats = new Dictionary<string, CustomCombatDefinition>();
            var customCombatDefinitionMapper = new CustomCombatMapper();
            foreach (var combatDto in config.Combats)
            {
                var customCombat = new CustomCombatDefinition();
                // The definition is filled in place during the yield, so its Name can be read only
                // after this line.
                yield return customCombatDefinitionMapper.Map(combatDto, customCombat, context, this._path);
                customCombats.Add(customCombat.Name, customCombat);
            }

            var combatRooms = new List<CombatRoomDefinition>();
            var combatRoomDefinitionMapper = new CombatRoomMapper();
            // Starts at float.MaxValue so the first non-aviary room always lowers x and z. The y
            // component is never touched and stays at float.MaxValue.
            var minRoomBounds = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var maxRoomBounds = Vector3.zero;
            foreach (var room in config.CombatRooms)
            {
                var combatRoom = new CombatRoomDefinition();
                yield return combatRoomDefinitionMapper.Map(room, combatRoom, context, this._path);
                combatRooms.Add(combatRoom);

                // Aviary rooms are left out of the bounds. If every room is aviary, or there are
                // no rooms, the bounds keep their starting values.
                if (!combatRoom.IsAviaryRoom)
                {
                    // Only the x and z of each room Center are tracked, which gives a flat
                    // ground-plane box. For example, centers (2,0,5) and (-3,0,1) give a min x/z
                    // of -3/1.
                    if (combatRoom.Center.x < minRoomBounds.x)
                    {
                        minRoomBounds.x = combatRoom.Center.x;
                    }

                    if (combatRoom.Center.z < minRoomBounds.z)
                    {
                        minRoomBounds.z = combatRoom.Center.z;
                    }

                    if (combatRoom.Center.x > maxRoomBounds.x)
                    {
                        maxRoomBounds.x = combatRoom.Center.x;
                    }

                    if (combatRoom.Center.z > maxRoomBounds.z)
                    {
                        maxRoomBounds.z = combatRoom.Center.z;
                    }
                }
            }

            var combatRoomsDefinition = new CombatRoomsDefinition()
            {
                Rooms = combatRooms
            };

            var combatContinents = new List<CombatContinentDefinition>();
            var combatContinentMapper = new CombatContinentMapper();
            foreach (var combatContinentDto in config.CombatContinents)
            {
                var combatContinent = new CombatContinentDefinition();
                yield return combatContinentMapper.Map(combatContinentDto, combatContinent, context, this._path);
                combatContinents.Add(combatContinent);
            }

            var combatContinentsDefinition = new CombatContinentsDefinition()
            {
                CombatContinents = combatContinents
            };

            var combatCameraNodes = new Dictionary<string, CombatCameraNodeDefinition>();
            var combatCameraNodeDefinitionMapper = new CombatCameraNodeMapper();
            foreach (var combatCameraNodeDto in config.CameraNodes)
            {
                var combatCameraNode = new CombatCameraNodeDefinition();
                yield return combatCameraNodeDefinitionMapper.Map(combatCameraNodeDto, combatCameraNode, context, this._path);
                // Camera nodes are keyed by Id, and Add throws on a duplicate Id.
                combatCameraNodes.Add(combatCameraNode.Id, combatCameraNode);
            }

            List<string> cameraNodesIds = new List<string>();
            // Only the Id string is kept from each finish camera entry. Order follows the config,
            // and duplicates are kept.
            foreach (var cameraNodeId in config.FinishCameraIds)
            {
                cameraNodesIds.Add(cameraNodeId.Id);
            }

            var combatCameraNodesDefinition = new CombatCameraNodesDefinition()
            {
                CameraNodes = combatCameraNodes,
                FinishCameraIds = cameraNodesIds
            };

            var combatTerrains = new List<CombatTerrainDefinition>();
            var combatTerrainMapper = new CombatTerrainMapper();
            foreach (CombatTerrainDto combatTerrainDto in config.CombatTerrains)
            {
                var combatTerrain = new CombatTerrainDefinition();
                yield return combatTerrainMapper.Map(combatTerrainDto, combatTerrain, context, this._path);
                combatTerrains.Add(combatTerrain);
            }

            List<string> blockCourseIds = new List<string>();
            // Only CourseId is copied from each entry, in config order.
            foreach (var courseBlockId in config.BlockCourseIds)
            {
                blockCourseIds.Add(courseBlockId.CourseId);
            }

            var combatTerrainsDefinition = new CombatTerrainsDefinition()
            {
                CombatTerrains = combatTerrains,
                CustomCombats = customCombats,
                CombatRooms = combatRoomsDefinition,
                CombatContinents = combatContinentsDefinition,
                CombatCameraNodes = combatCameraNodesDefinition,
                HideCombatUnitControlShipping = config.HideCombatUnitControlShipping,
                HideCombatUnitControlCanEvolution = config.HideCombatUnitControlCanEvolution,
                BlockCourseIds = blockCourseIds,
                MinRoomBounds = minRoomBounds,
                MaxRoomBounds = maxRoomBounds
            };

            // Registered under its own type so later lookups by that type find this instance. A
            // second registration under the same key depends on ParserContext.Add.
            context.Add(typeof(CombatTerrainsDefinition), combatTerrainsDefinition);
        }
    }
}
