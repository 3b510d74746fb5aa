using Calnorex.Commons.Services.Randoms;
using Calnorex.Game.Models.Terms;

namespace Calnorex.Game.Models.Units
{
    /// <summary>
    /// Responsible for calculating expressions like "2d20 + 15"
    /// </summary>
    public class DiceCup
    {
        public DiceCup()
        {
        }

        public IRandomService RandomService { get; set; }

        /// <summary>
        /// Convenience overload for a single term.
        /// </summary>
        public int ThrowDice(ITerm term)
        {
            return ThrowDice(new[] {term});
        }

        /// <summary>
        /// Throws a dice cup and calculates the total
        /// </summary>
        /// <param name="terms">
        /// An array of DiceTerms and ConstantTerms
        /// </param>
        /// <returns>
        /// Total score
        /// </returns>
        public int ThrowDice(ITerm[] terms)
        {
            // Terms that are neither constants nor dice add nothing.
            var total = 0;

            foreach (var term in terms)
            {
                var constant = term as ConstantTerm;
                if (constant != null)
                {
                    total += constant.Constant;
                    continue;
                }

                var dice = term as DiceTerm;
                if (dice != null)
                {
                    // A count of zero or less marks subtracted dice: "-2d6" rolls two dice and
                    // subtracts them. Zero rolls nothing.
                    var sign = (dice.Times <= 0) ? -1 : 1;
                    var times = dice.Times * sign;
                    var diceTotal = 0;

                    for (int i = 0; i < times; i++)
                    {
                        // Each die gives 1 to Faces from RandomService, which must be set before
                        // throwing.
                        diceTotal += RandomService.Between(1, dice.Faces);
                    }

                    total += diceTotal * sign;
                }
            }

            return total;
        }
    }
}
