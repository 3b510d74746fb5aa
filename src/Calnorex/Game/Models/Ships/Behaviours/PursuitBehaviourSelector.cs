/*
 * Rates the "Pursuit" behaviour from the ship's own firing state. DefineRules adds four rules over
 * the SideFire and SpecialFire variables, and Fuzzify feeds both flags into the fuzzy module as 1
 * or 0 before evaluation. Pursuit is desirable whenever either weapon can fire, and undesirable
 * only when neither can.
 */
using Calnorex.Commons.Fuzzy;
using Calnorex.Game.Models.Ships.Enviroments;

namespace Calnorex.Game.Models.Ships.Behaviours
{
    public class PursuitBehaviourSelector : FuzzySelector
    {
        public PursuitBehaviourSelector(BehaviourAction action) : base(action)
        {
            this.Name = "Pursuit";
        }

        public override void DefineRules()
        {
            // The base rules are added first, so these four rules come on top of whatever the base
            // selector defines.
            base.DefineRules();
            fm.AddRule(new FzAND(per.SideFire_Yes, per.SpecialFire_Yes), Desirable);
            fm.AddRule(new FzAND(per.SideFire_Yes, per.SpecialFire_No), Desirable);
            fm.AddRule(new FzAND(per.SideFire_No, per.SpecialFire_Yes), Desirable);
            // This is the only combination rated Undesirable: neither side nor special fire is
            // available.
            fm.AddRule(new FzAND(per.SideFire_No, per.SpecialFire_No), Undesirable);
        }

        override protected void Fuzzify(IShipEnviroment enviroment)
        {
            base.Fuzzify(enviroment);
            BaseAIEnviroment env = enviroment as BaseAIEnviroment;

            // The values 1 and 0 match the singleton sets SideFire_Yes (1) and SideFire_No (0) in
            // ShipPersonality, so each flag fully activates exactly one of the two sets.
            fm.Fuzzify("SideFire", env.self.sideFire ? 1 : 0);
            fm.Fuzzify("SpecialFire", env.self.specialFire ? 1 : 0);
        }

    }
}
