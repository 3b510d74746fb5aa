/*
 * Holds how an equipment item is presented: its name, how it attaches to a parent anchor, hit and
 * equip sounds, per-level view stats and two display flags.
 */
using System.Collections.Generic;

using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Definitions
{    
    public class EquipmentViewDefinition
    {
        public int Code { get; private set; }
        public string Name { get; private set; }
        public CombatViewRelationTypeDefinition RelationType { get; private set; }
        public string ParentAnchor { get; private set; }
        /// <summary>
        /// Keyed by level and kept in ascending key order by the SortedDictionary. It is a public
        /// field, so the reference can be replaced after construction.
        /// </summary>
        public SortedDictionary<int, CombatStatsViewDefinition> Levels;
        public string HitSoundId { get; private set; }
        /// <summary>
        /// EquipSoundId, ShowInfo and ShowView have public setters and may change after
        /// construction; the other properties are fixed by the constructor.
        /// </summary>
        public string EquipSoundId { get; set; }
        public bool ShowInfo { get; set; }
        public bool ShowView { get; set; }
        
        public EquipmentViewDefinition(int code,
                                       string name,                                       
                                       CombatViewRelationTypeDefinition relationType,
                                       string parentAnchor,
                                       string hitSoundId,
                                       string equipSoundId,
                                       bool showInfo,
                                       bool showView,
                                       SortedDictionary<int, CombatStatsViewDefinition> levels)
        {
            Code = code;
            Name = name;
            RelationType = relationType;
            ParentAnchor = parentAnchor;
            Levels = levels;
            HitSoundId = hitSoundId;
            EquipSoundId = equipSoundId;
            ShowInfo = showInfo;
            ShowView = showView;
        }
    }
}
