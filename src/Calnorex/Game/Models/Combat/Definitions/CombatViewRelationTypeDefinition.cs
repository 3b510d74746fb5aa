/*
 * Keeps, for one relation type name, a table of opponent relations keyed by opponent name and
 * answers lookups, falling back to a fresh relation at the default distance when none is stored.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Combat.Definitions {
    public class CombatViewRelationTypeDefinition {

        public CombatViewRelationTypeDefinition(string name) {
            this.Name = name;
        }

        private Dictionary<string, CombatViewRelationOpponentDefinition> relations = new Dictionary<string, CombatViewRelationOpponentDefinition>();
        public string Name { get; private set; }

        public void AddRelation(CombatViewRelationOpponentDefinition relation) {
            // Dictionary.Add throws on a second relation with the same Opponent, or on a null
            // Opponent.
            this.relations.Add(relation.Opponent, relation);
        }

        public CombatViewRelationOpponentDefinition GetRelation(CombatViewRelationTypeDefinition type) {
            // A null type becomes a null name, which yields an empty relation with a null
            // Opponent.
            return this.GetRelation(type != null ? type.Name : null);
        }

        public CombatViewRelationOpponentDefinition GetRelation(string name) {
            if (!string.IsNullOrEmpty(name) && this.relations.ContainsKey(name))
                return this.relations[name];
            // Reached for null, empty or unknown names; the fallback is built anew on each call
            // and is not added to the table.
            return CombatViewRelationOpponentDefinition.EmptyRelation(name);
        }

    }
}
