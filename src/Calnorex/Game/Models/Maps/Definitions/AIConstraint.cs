/*
 * Wraps a single integer random chance for an AI, fixed at construction.
 */
namespace Calnorex.Game.Models.Maps.Definitions
{
    
    public class AIConstraint
    {
        public AIConstraint(int randomChance)
        {
            this.RandomChance = randomChance;
        }

        public int RandomChance { get; private set; }
    }
}
