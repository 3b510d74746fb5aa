namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// Represents a fuzzy rule.
	/// </summary>
	/// <remarks>It consists of a simple proposition: 
	///	IF 'antecedent' THEN 'consequence'</remarks>
	public class FuzzyRule
	{
		/// <summary>
		/// Initializes a new instance of the FuzzyRule.
		/// </summary>
		/// <param name="antecedent">The antecedent condition.</param>
		/// <param name="consequence">The consequence if the antecedent is true.</param>
		public FuzzyRule(FuzzyTerm antecedent,FuzzyTerm consequence)
		{
			// The terms are cloned, but FzSet clones point at the same FuzzySet, so the rule still
			// reads and writes the variable's live sets.
			Antecedent = antecedent.Clone();
			Consequence = consequence.Clone();
		}

		/// <summary>
		/// Gets the antecedent.
		/// </summary>
		/// <value>The IF part of the rule.</value>
		public FuzzyTerm Antecedent { get; private set;}

		/// <summary>
		/// Gets the consequence.
		/// </summary>
		/// <value>The THEN part of the rule.</value>
		public FuzzyTerm Consequence { get; private set;}

		/// <summary>
		/// Process the antecedent setting the DOM of the consequence.
		/// </summary>
		public void Calculate()
		{
			// OR keeps the largest DOM, so several rules on one consequent take the strongest
			// result.
			Consequence.ORwithDOM(Antecedent.DOM);
		}
	}
}
