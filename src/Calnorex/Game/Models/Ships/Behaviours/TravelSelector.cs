/*
 * Travel selector that rates itself at a constant desirability of 1, whatever the environment
 * holds.
 */
using Calnorex.Game.Models.Ships.Enviroments;

namespace Calnorex.Game.Models.Ships.Behaviours
{
    public class TravelSelector : BehaviourSelector
    {


        public TravelSelector(BehaviourAction action) : base(action)
        {
            this.Name = "Travel";
        }

        override public float GetDesirability(IShipEnviroment enviroment)
        {
            // The environment is ignored, so this value does not change from call to call.
            return 1f;

        }
    }
}
