/*
 * Names a modifier type and keeps one DamageModifier per opponent name. GetModifier answers
 * lookups with a zero modifier instead of failing when no entry exists.
 */
using System;
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class ModifierType
    {
        public string Name { get; private set; }

        private Dictionary<string, DamageModifier> opponentModifiers = new Dictionary<string, DamageModifier>();

        public ModifierType(string name)
        {
            Name = name;
        }

        public void AddModifier(DamageModifier modifier)
        {
            // Each opponent may be registered once per type; a second modifier for the same
            // opponent throws instead of replacing the first.
            if (opponentModifiers.ContainsKey(modifier.Opponent))
            {
                throw new Exception("ModifierType '" + Name + "' has duplicate opponent '" + modifier.Opponent + "'. Check combat-config.xml.");
            }

            opponentModifiers.Add(modifier.Opponent, modifier);
        }

        public DamageModifier GetModifier(ModifierType type)
        {
            // A null type yields a zero modifier with an empty opponent name.
            if (type == null)
            {
                return DamageModifier.EmptyOpponentMod(string.Empty);
            }
            else
            {
                return GetModifier(type.Name);
            }
        }

        public DamageModifier GetModifier(string name)
        {
            if (opponentModifiers.ContainsKey(name))
            {
                return opponentModifiers[name];
            }
            else
            {
                // The zero fallback is built fresh and not stored, so it does not block a later
                // AddModifier for that name.
                return DamageModifier.EmptyOpponentMod(name);
            }
        }
    }
}
