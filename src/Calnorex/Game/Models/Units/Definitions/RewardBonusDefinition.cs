/*
 * Holds a hero XP factor for rewards; Empty gives 0, which GetBonusesLocalization shows as an
 * xpBonus of "0%".
 */
namespace Calnorex.Game.Models.Units.Definitions
{

    public class RewardBonusDefinition
    {

        public RewardBonusDefinition(float heroXpFactor)
        {
            this.HeroXpFactor = heroXpFactor;
        }

        public float HeroXpFactor { get; private set; }

        public static RewardBonusDefinition Empty()
        {
            return new RewardBonusDefinition(0f);
        }

    }

}
