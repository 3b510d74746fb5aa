/*
 * Scores firing from weapon readiness and from how far the opponent is within each weapon's sight.
 * With no weapon ready, firing is undesirable. A ready weapon makes close or medium distances very
 * desirable and far ones desirable. Side and special rules are evaluated together and combined
 * when defuzzified.
 */
using Calnorex.Commons.Fuzzy;
using Calnorex.Game.Models.Ships.Enviroments;
using Calnorex.Game.Models.Ships.Personalities; 
	
namespace Calnorex.Game.Models.Ships.Behaviours
{
	public class FireBehaviourSelector : FuzzySelector
	{	
		public FireBehaviourSelector (BehaviourAction action) : base (action)
		{
			Name = "Fire";
		}
		
		public override void DefineRules()
		{
			base.DefineRules();
			fm.AddRule(new FzAND(new []{ per.SpecialFire_No, per.SideFire_No}), Undesirable);
			
			fm.AddRule(new FzAND(new []{ per.OpponentSideInSight_Close, per.SideFire_Yes}), VeryDesirable);
			fm.AddRule(new FzAND(new []{ per.OpponentSideInSight_Medium, per.SideFire_Yes}), VeryDesirable);
			fm.AddRule(new FzAND(new []{ per.OpponentSideInSight_Far, per.SideFire_Yes}), Desirable);
			
			fm.AddRule(new FzAND(new []{ per.OpponentSpecialInSight_Close, per.SpecialFire_Yes}), VeryDesirable);
			fm.AddRule(new FzAND(new []{ per.OpponentSpecialInSight_Medium, per.SpecialFire_Yes}), VeryDesirable);
			fm.AddRule(new FzAND(new []{ per.OpponentSpecialInSight_Far, per.SpecialFire_Yes}), Desirable);
		}
		
		protected override void Fuzzify(IShipEnviroment enviroment)
		{
			base.Fuzzify(enviroment);
			BaseAIEnviroment env = enviroment as BaseAIEnviroment;
			fm.Fuzzify("OpponentSideInSight", env.self.sideInSightDistance);
			fm.Fuzzify("OpponentSpecialInSight", env.self.specialInSightDistance);
			fm.Fuzzify("SideFire", env.self.sideFire ? 1 : 0);
			fm.Fuzzify("SpecialFire", env.self.specialFire ? 1 : 0);
 		}
	}
}
