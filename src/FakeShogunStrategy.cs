/*
 * Interaction strategy whose Tap override has an empty body, so tapping it triggers nothing here.
 */
using Calnorex.Commons.Events.Interaction;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;


    public class FakeShogunStrategy : InteractionStrategy
    {
        public FakeShogunStrategy()
        {
        }

        public override void Tap(UnityEngine.Vector3 hitPos)
        {
        }
    }
