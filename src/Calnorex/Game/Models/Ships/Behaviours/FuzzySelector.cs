/*
 * Base for fuzzy-logic selectors. It builds a FuzzyModule, a ShipPersonality over it, and a
 * "Desirability" output with three sets. Subclasses add rules in DefineRules and feed inputs in
 * Fuzzify, and GetDesirability defuzzifies the result with MaxAv.
 */
using Calnorex.Commons.Fuzzy;
using Calnorex.Game.Models.Ships.Enviroments;
using Calnorex.Game.Models.Ships.Personalities;
	
namespace Calnorex.Game.Models.Ships.Behaviours
{
	public class FuzzySelector : BehaviourSelector
	{
		public BehaviourAction Action {
			get;
			private set;
		}
		
		public string Name {
			get;
			protected set;
		}
		
		protected FuzzyModule fm;
		protected ShipPersonality per;
		private FuzzyVar Desirability;
		protected FzSet Desirable;
		protected FzSet VeryDesirable;
		protected FzSet Undesirable;

		public FuzzySelector (BehaviourAction action) : base (action)
		{
			Action = action;
			
			fm = new FuzzyModule();
			per = new ShipPersonality(fm);
			
			Desirability = fm.CreateVar("Desirability");
			Undesirable = Desirability.AddTriangleSet("Undesirable", 0, 0, 0.2f);
			Desirable = Desirability.AddTriangleSet("Desirable", 0.2f, 0.5f, 0.2f);
			VeryDesirable = Desirability.AddTriangleSet("VeryDesirable", 1.5f, 0.8f, 1000);
			
			// Virtual call from the constructor: overrides run before the subclass constructor
			// body, so they must not depend on fields that constructor sets.
			DefineRules();
		}
		
		public virtual void DefineRules()
		{
		}
		
		protected virtual void Fuzzify(IShipEnviroment enviroment)
		{	
		}

		/// <summary>
		/// The same module is reused on every call, so inputs are re-fuzzified each time before
		/// defuzzifying.
		/// </summary>
		public override float GetDesirability(IShipEnviroment enviroment)
		{		
			Fuzzify(enviroment);
			float desirability = fm.Defuzzify("Desirability", DefuzzifyType.MaxAv);
			return desirability;
		}
	}
}
