/*
 * Describes one unit type for combat: its attack flags, modifiers, tags, a table of stats per
 * level and an optional per-level increment for levels past that table. The constructor stores
 * every argument and then derives WorldId from the tags. GetLevelStats returns the stats for a
 * level, building stats for untabled levels from the increment. Clone builds a new definition that
 * shares the same tag set, level table, increment and view definition objects.
 */
using System.Collections.Generic;
using Calnorex.Game.Combat;
using UnityEngine;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class UnitDefinition
    {
        public UnitViewDefinition ViewDefinition;
        public UnitDefinition(int code,
                              bool canAttack,
                              bool canBeAttacked,
                              ModifierType categoryMod,
                              ModifierType elementMod,
                              AttackType attackType,
                              int chestProbability,
                              bool onlyEnemy,
                              HashSet<string> tags,
                              SortedList<int, CombatStatsDefinition> levels,
                              CombatStatsDefinition lastLevelLoop,
                              UnitViewDefinition viewDefinition)
        {
            Code = code;
            CanAttack = canAttack;
            CanBeAttacked = canBeAttacked;
            CategoryMod = categoryMod;
            ElementMod = elementMod;
            AttackType = attackType;
            ChestProbability = chestProbability;
            OnlyEnemy = onlyEnemy;
            Tags = tags;
            Levels = levels;
            LastLevelLoop = lastLevelLoop;
            ViewDefinition = viewDefinition;

            // This must stay after the assignments, because GetWorldId reads Tags, Code and
            // ViewDefinition.Name.
            WorldId = GetWorldId();
        }


        public int Code { get; private set; }

        public bool CanAttack { get; private set; }

        public bool CanBeAttacked { get; private set; }

        public ModifierType CategoryMod { get; private set; }

        public ModifierType ElementMod { get; private set; }

        public AttackType AttackType { get; private set; }

        public int ChestProbability { get; private set; }

        public bool OnlyEnemy { get; private set; }

        public HashSet<string> Tags { get; private set; }

        public bool HasTags { get { return Tags != null && Tags.Count > 0; } }

        public string WorldId { get; private set; }

        public SortedList<int, CombatStatsDefinition> Levels { get; private set; }

        public CombatStatsDefinition LastLevelLoop { get; private set; }

        public bool IsNonCombatant { get { return !CanAttack && !CanBeAttacked; } }

        private string GetWorldId()
        {
            // Null Tags are treated as an empty set. The first tag whose lower-case form contains
            // "world" is returned. HashSet enumeration order is not defined, so if several tags
            // match, which one is picked is not fixed.
            foreach (var worldId in Tags ?? new HashSet<string>())
            {
                if (worldId.ToLower().Contains("world"))
                {
                    return worldId;
                }
            }

            // If no tag matches, an error is logged and an empty string is returned. This path
            // reads ViewDefinition.Name, so viewDefinition must be non-null here.
            Debug.LogErrorFormat("Unit {0}-{1} missing worldId", Code, ViewDefinition.Name);
            return string.Empty;
        }

        public UnitDefinition Clone()
        {
            // The collections and definitions are passed by reference, so the clone shares them
            // with this instance. WorldId is computed again, which can log the missing-world error
            // a second time.
            return new UnitDefinition(Code, CanAttack, CanBeAttacked, CategoryMod, ElementMod, AttackType, ChestProbability, OnlyEnemy, Tags,
                                      Levels, LastLevelLoop, ViewDefinition);
        }

        public CombatStatsDefinition GetLevelStats(int level)
        {
            // An exact table entry takes precedence over the looped increment.
            if (Levels.ContainsKey(level))
            {
                return Levels[level];
            }

            if (LastLevelLoop != null)
            {
                return GetLoopedLevel(level);
            }

            // With no entry and no increment, the caller gets CombatStatsDefinition.Empty() rather
            // than null.
            return CombatStatsDefinition.Empty();
        }

        /// <summary>
        /// Starts from a clone of the table entry at LastLevelLoop.Level and adds LastLevelLoop
        /// once for each level beyond it. For example, with the increment at level 10, level 13
        /// gives level-10 stats plus three additions. A requested level below that base gets zero
        /// additions. The base level must be a key in Levels, or the SortedList indexer throws.
        /// </summary>
        private CombatStatsDefinition GetLoopedLevel(int level)
        {
            CombatStatsDefinition lastLevelLoop = Levels[LastLevelLoop.Level].Clone();
            for (int i = 0; i < level - LastLevelLoop.Level; i++)
            {
                lastLevelLoop.Add(LastLevelLoop);
            }
            // The clone still carries the base level, so it is relabelled with the level that was
            // asked for.
            lastLevelLoop.Level = level;
            return lastLevelLoop;
        }

    }
}
