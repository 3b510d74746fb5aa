/*
 * Links a spell code to the attack view used to show it; both are fixed at construction.
 */
using Calnorex.Game.Models.Combat.Definitions;


namespace Calnorex.Game.Models.Units.Definitions
{
    public class SpellViewDefinition
    {
        public int Code { get; private set; }
        public AttackViewDefinition AttackView { get; private set; }

        public SpellViewDefinition(int code, AttackViewDefinition attackView)
        {
            Code = code;
            AttackView= attackView;
        }
    }
}
