using System;
using System.Collections.Generic;

namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// Creates and manages a list of fuzzy variables and a rule base.
	/// </summary>
	public class FuzzyModule
	{
		/// <summary>
		/// Number of samples taken from a set when calculating the centroid.
		/// </summary>
		private const int NUM_SAMPLES = 30;

		/// <summary>
		/// List of fuzzy variables registered with the module.
		/// </summary>
		private Dictionary<string, FuzzyVar> vars = new Dictionary<string, FuzzyVar>();

		/// <summary>
		/// List of the rules registered with the module.
		/// </summary>
		private List<FuzzyRule> rules = new List<FuzzyRule>();

		/// <summary>
		/// Creates a new fuzzy variable on the fuzzy module.
		/// </summary>
		/// <param name="name">Variable name used for referencing it later on.</param>
		/// <returns>A new FuzzyVar instance.</returns>
		public FuzzyVar CreateVar(string name)
		{
			var newVar = new FuzzyVar();
			// Dictionary.Add throws on a duplicate name, so each variable name can be created
			// once.
			vars.Add(name, newVar);
			return newVar;
		}
		
		/// <summary>
		/// Creates a new rule in the system.
		/// </summary>
		/// <param name="antecedent">The antecedent term.</param>
		/// <param name="consequence">The consequence term.</param>
		/// <remarks>The rule will process the antecedent and produce conclusions for the consequences.</remarks>
		public void AddRule(FuzzyTerm antecedent, FuzzyTerm consequence)
		{
			var newRule = new FuzzyRule(antecedent, consequence);
			rules.Add(newRule);
		}

		/// <summary>
		/// Sends a new value into the specified variable.
		/// </summary>
		/// <param name="varName">Variable name.</param>
		/// <param name="val">Value for the variable.</param>
		public void Fuzzify(string varName, float val)
		{
			FuzzyVar var;
			if (!vars.TryGetValue(varName, out var))
			{
				// Unknown names throw instead of being ignored, so a typo in a variable name fails
				// at once.
				throw new ArgumentException(string.Format("variable name '{0}' not found.", varName));
			}

			var.Fuzzify(val);
		}

		/// <summary>
		/// Clears the degree of membership from all variables used as consequences to the rules.
		/// </summary>
		/// <remarks>If a consequent is involved with more than one rule, the membership dregree will
		/// be a combination of the rules.</remarks>
		private void ClearConfidencesOfConsequents()
		{
			// A consequent shared by several rules is cleared once per rule, but all clearing ends
			// before any rule runs below, so the ORs still combine.
			foreach (var rule in rules)
			{
				rule.Consequence.ClearDOM();
			}
		}

		/// <summary>
		/// Defuzzifies a variable based on a defuzzify method.
		/// </summary>
		/// <param name="varName">The variable to be defuzzified.</param>
		/// <param name="type">Defuzzify method.</param>
		/// <returns>A crisp value.</returns>
		public float Defuzzify(string varName, DefuzzifyType type)
		{
			FuzzyVar var;
			if (!vars.TryGetValue(varName, out var))
			{
				throw new ArgumentException(string.Format("variable name '{0}' not found.", varName));
			}
			
			// Clearing first keeps results from the last call out of this one, since ORwithDOM
			// only raises a DOM.
			ClearConfidencesOfConsequents();

			// Every rule runs, not only rules about the requested variable, so all consequents are
			// refreshed on each call.
			foreach (var rule in rules)
			{
				rule.Calculate();
			}

			switch (type)
			{
				case DefuzzifyType.Centroid:
					return var.DeFuzzifyCentroid(NUM_SAMPLES);
				case DefuzzifyType.MaxAv:
					return var.DefuzzifyMaxAv();
				default:
					// An unhandled method gives 0, the same as having no membership at all.
					return 0;
			}
		}
	}
}
