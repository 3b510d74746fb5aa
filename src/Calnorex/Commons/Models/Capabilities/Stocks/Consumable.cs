#region

using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Stocks
{
    /// <summary>
    /// Gives Reward when it is used up (a pack of resources, a chest, ...).
    /// </summary>
    public class Consumable : IConsumable
    {
        public Consumable(ITradeValue reward)
        {
            Reward = reward;
        }

        public string Name
        {
            get { return "consumable"; }
        }

        public ITradeValue Reward { get; private set; }
    }
}
