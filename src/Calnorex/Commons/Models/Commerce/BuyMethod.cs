/*
 * Describes one named way to buy: a lock, a reward and a cost, each reassignable after
 * construction.
 */
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Models.Commerce
{
    public class BuyMethod : IBuyMethod
    {
        public const string DefaultName = "default";

        public BuyMethod()
            : this(DefaultName)
        { }

        public BuyMethod(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The private setter means Name only ever comes from a constructor.
        /// </summary>
        public string Name { get; private set; }
        public Lock Lock { get; set; }
        public ITradeValue Reward { get; set; }
        public ITradeValue Cost { get; set; }
    }
}
