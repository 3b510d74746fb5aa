

/*
 * Ties a spell code to its attack type, the attack it performs and its view definition. The
 * constructor sets all of them once, and they are read-only afterwards.
 */
namespace Calnorex.Game.Models.Units.Definitions
{
    public class SpellDefinition
    {
        public int Code { get; private set; }
        public AttackType AttackType { get; private set; }
        public AttackDefinition Attack  { get; private set; }
        public SpellViewDefinition ViewDefinition { get; private set; }

        public SpellDefinition(int code, 
                               AttackType attackType, 
                               AttackDefinition attack,
                               SpellViewDefinition viewDefinition)            
        {
            Code = code;
            AttackType = attackType;
            Attack = attack;
            ViewDefinition = viewDefinition;            
        }
    }
}
