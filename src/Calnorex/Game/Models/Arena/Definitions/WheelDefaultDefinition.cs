/*
 * Wheel default entry whose id is fixed at construction, while its lock and reward are assigned
 * afterwards through public setters.
 */
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Game.Models.Arena.Definitions
{
    public class WheelDefaultDefinition
    {
        
        public int Id { get; private set; }

        public Lock Lock { set; get; }
        public ITradeValue Reward { set; get; }

        public WheelDefaultDefinition(int id)
        {
            Id = id;
        }
    }
}
