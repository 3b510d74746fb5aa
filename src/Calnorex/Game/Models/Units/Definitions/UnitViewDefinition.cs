/*
 * Holds the presentation data for one unit type: its name, animation tasks, sounds, linked units,
 * scale and offsets, and per-level view stats. Nearly everything is set once through the
 * constructor and exposed through private-set properties. LinkDefinition, Tags and Levels are
 * public fields instead, so any holder can reassign them after construction.
 */
using System.Collections.Generic;
using Calnorex.Game.Models.Combat.Definitions;
using UnityEngine;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class UnitViewDefinition
    {
        /// <summary>
        /// Tag values defined for lookups against Tags. Nothing in this class reads them.
        /// </summary>
        public const string TAG_BOSS = "boss";
        public const string TAG_CINEMATIC = "cinematic";
        public const string TAG_NON_CINEMATIC = "non-cinematic";
        public const string TAG_NON_VOICE = "non-voice";

        public UnitViewLinkDefinition LinkDefinition;

        public HashSet<string> Tags;
        /// <summary>
        /// SortedDictionary keeps the per-level view stats ordered by ascending level key.
        /// </summary>
        public SortedDictionary<int, CombatStatsViewDefinition> Levels;

        /// <summary>
        /// Arguments are stored as given, with no validation and no copying of the tag set or level
        /// collection. The nullable originalCode and scale let "not given" be told apart from zero.
        /// </summary>
        public UnitViewDefinition(int code,
                                  int? originalCode,
                                  string name,
                                  UnitViewTasksDefinition tasksDefinition,
                                  UnitViewSoundsDefinition soundsDefinition,
                                  UnitViewLinkDefinition linkDefinition,
                                  CombatViewRelationTypeDefinition relationType,
                                  HashSet<string> tags,
                                  float? scale,
                                  Vector3 positionOffset,
                                  float speed,
                                  bool lookAtAttacker,
                                  SortedDictionary<int, CombatStatsViewDefinition> levels,
                                  Vector3 healthBalloonOffset,
                                  bool useSquadViewPos,
                                  float overheadFXScale
                        )
        {
            Code = code;
            OriginalCode = originalCode;
            Name = name;
            TasksDefinition = tasksDefinition;
            SoundsDefinition = soundsDefinition;
            LinkDefinition = linkDefinition;
            RelationType = relationType;
            Tags = tags;
            Scale = scale;
            PositionOffset = positionOffset;
            Speed = speed;
            LookAtAttacker = lookAtAttacker;
            Levels = levels;
            HealthBalloonOffset = healthBalloonOffset;
            UseSquadViewPos = useSquadViewPos;
            OverheadFXScale = overheadFXScale;
        }

        public int Code { get; private set; }

        /// <summary>
        /// Null when the definition was built without an original code.
        /// </summary>
        public int? OriginalCode { get; private set; }

        public string Name { get; private set; }

        public UnitViewTasksDefinition TasksDefinition { get; private set; }

        public UnitViewSoundsDefinition SoundsDefinition { get; private set; }

        public CombatViewRelationTypeDefinition RelationType { get; private set; }

        /// <summary>
        /// Null when no scale was provided, which is distinct from a scale of zero.
        /// </summary>
        public float? Scale { get; private set; }

        public Vector3 PositionOffset { get; private set; }

        public float Speed { get; private set; }

        public bool LookAtAttacker { get; private set; }

        public Vector3 HealthBalloonOffset { get; private set; }

        public bool UseSquadViewPos { get; private set; }

        public float OverheadFXScale { get; private set; }
    }
}
