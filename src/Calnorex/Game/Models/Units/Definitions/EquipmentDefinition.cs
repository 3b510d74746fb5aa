/*
 * Holds the fixed data of an equipment item: its code, category and element modifier types,
 * equipment and attack types, tags, per-level combat stats and its view definition. All of it is
 * set once by the constructor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class EquipmentDefinition
    {
        public int Code { get; private set; }
        public ModifierType CategoryMod { get; private set; }
        public ModifierType ElementMod { get; private set; }
        public EquipmentType EquipmentType { get; private set; }
        public AttackType AttackType { get; private set; }
        public HashSet<string> Tags { get; private set; }
        /// <summary>
        /// Keyed by level; as a SortedList it enumerates in ascending key order. Unlike the
        /// properties around it, this is a public field, so the reference can be replaced from
        /// outside.
        /// </summary>
        public SortedList<int, CombatStatsDefinition> Levels;
        public EquipmentViewDefinition ViewDefinition { get; private set; }

        public EquipmentDefinition(int code, 
                                   ModifierType categoryMod, 
                                   ModifierType elementMod, 
                                   EquipmentType equipmentType, 
                                   AttackType attackType,
                                   HashSet<string> tags, 
                                   SortedList<int, CombatStatsDefinition> levels,
                                   EquipmentViewDefinition viewDefinition)
        {
            Code = code;
            CategoryMod = categoryMod;
            ElementMod = elementMod;
            EquipmentType = equipmentType;
            AttackType = attackType;
            Tags = tags;
            Levels = levels;
            ViewDefinition = viewDefinition;
        }
    }
}
