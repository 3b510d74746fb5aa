/*
 * Scores going rogue from lastTimeOpponentHit alone. The Soon band is undesirable, Late is very
 * desirable and Distant is desirable.
 */
using Calnorex.Commons.Fuzzy;
using Calnorex.Game.Models.Ships.Enviroments;
using Calnorex.Game.Models.Ships.Personalities; 
	
namespace Calnorex.Game.Models.Ships.Behaviours
{
	public class GoRogueSelector : FuzzySelector
	{	
		public GoRogueSelector (BehaviourAction action) : base (action)
		{
			Name = "GoRogue";
		}
		
		public override void DefineRules()
		{
			base.DefineRules();
			
			fm.AddRule(per.LastTimeHitOpponent_Soon, Undesirable);
			fm.AddRule(per.LastTimeHitOpponent_Late, VeryDesirable);
			fm.AddRule(per.LastTimeHitOpponent_Distant, Desirable);
		}
		
		protected override void Fuzzify(IShipEnviroment enviroment)
		{
			base.Fuzzify(enviroment);
			BaseAIEnviroment env = enviroment as BaseAIEnviroment;
			fm.Fuzzify("LastTimeHitOpponent", env.self.lastTimeOpponentHit);
		}
	}
}
