/*
 * Scores evasion from the two weapon-readiness flags, fuzzified as 1 or 0. Only when neither the
 * side nor the special weapon is ready is evading very desirable; any ready weapon makes it
 * undesirable.
 */
using Calnorex.Commons.Fuzzy;
using Calnorex.Game.Models.Ships.Enviroments;
using Calnorex.Game.Models.Ships.Personalities; 
	
namespace Calnorex.Game.Models.Ships.Behaviours
{
	public class EvadeBehaviourSelector : FuzzySelector
	{	
		public EvadeBehaviourSelector (BehaviourAction action) : base (action)
		{
			Name = "Evade";
		}
		
		public override void DefineRules()
		{
			base.DefineRules();
			fm.AddRule(new FzAND(new []{ per.SideFire_No, per.SpecialFire_No}), VeryDesirable);
			fm.AddRule(new FzAND(new []{ per.SideFire_No, per.SpecialFire_Yes}), Undesirable);
			fm.AddRule(new FzAND(new []{ per.SideFire_Yes, per.SpecialFire_No}), Undesirable);
			fm.AddRule(new FzAND(new []{ per.SideFire_Yes, per.SpecialFire_Yes}), Undesirable);
		}
		
		protected override void Fuzzify(IShipEnviroment enviroment)
		{
			base.Fuzzify(enviroment);
			BaseAIEnviroment env = enviroment as BaseAIEnviroment;
			fm.Fuzzify("SideFire", env.self.sideFire ? 1 : 0);
			fm.Fuzzify("SpecialFire", env.self.specialFire ? 1 : 0);
 		}
	}
}
