/*
 * Holds the reward and cost of selling something as two trade values fixed at construction, under
 * the capability name "sellable".
 */
#region

using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Commerce
{
    /// <summary>
    /// What selling something gives and costs.
    /// </summary>
    public class Sellable : ISellable
    {
        public Sellable(ITradeValue reward, ITradeValue cost)
        {
            Reward = reward;
            Cost = cost;
        }

        public string Name
        {
            get { return "sellable"; }
        }

        public ITradeValue Reward { get; private set; }

        public ITradeValue Cost { get; private set; }
    }
}
