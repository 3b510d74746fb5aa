/*
 * Holds the arena definition and its point categories. Categories can be looked up by category
 * code, or by a point total through a range index built once from each category's From value.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Arena.Definitions;

namespace Calnorex.Game.Settings.Arena {
    public class ArenaSettings : ISettings {
        private ArenaDefinition arenaDefinition;
        private Dictionary<int, CategoryDefinition> categories;
        private RangeDictionary<int, CategoryDefinition> categoriesByPoints;

        public ArenaSettings(ArenaDefinition arenaDefinition, Dictionary<int, CategoryDefinition> categories) {
            this.arenaDefinition = arenaDefinition;
            this.categories = categories;

            // Built only here, so later changes to the categories dictionary do not reach this
            // index.
            categoriesByPoints = new RangeDictionary<int, CategoryDefinition>(true);
            foreach (CategoryDefinition category in categories.Values) {
                categoriesByPoints.Add(category.From, category);
            }
        }

        public ArenaDefinition getArenaDefinition() {
            return arenaDefinition;
        }

        public IEnumerable<CategoryDefinition> GetCategories() {
            return categories.Values;
        }

        public bool ExistsCategory(int code) {
            return categories.ContainsKey(code);
        }

        public CategoryDefinition GetCategory(int code) {
            CategoryDefinition catDefinition;
            if (categories.TryGetValue(code, out catDefinition)) {
                return catDefinition;
            }
            // Unknown codes throw instead of returning null; ExistsCategory tests a code without
            // an exception.
            throw new Exception("There is no category definition for the code " + code);
        }

        public CategoryDefinition GetCategoryByPoints(int points) {
            return categoriesByPoints.Get(points);
        }

        /// <summary>
        /// Takes the position GetIndex gives for the points and returns the entry after it, or null
        /// when no entry follows. For example, with three entries and points at index 2, index 3 is
        /// out of range and the result is null.
        /// </summary>
        public CategoryDefinition GetNextCategoryByPoints(int points) {
            int index = categoriesByPoints.GetIndex(points) + 1;
            return index >= categoriesByPoints.Count ? null : categoriesByPoints[index];
        }
    }
}
