namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// Base class to terms.
	/// </summary>
	/// <remarks>A term is an individual component of a rule that can be either
	/// a possible antecedent of a rule or a single consequent.</remarks>
	public abstract class FuzzyTerm
	{
		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A term.</returns>
		public abstract FuzzyTerm Clone();

		/// <summary>
		/// Gets the DOM of the term.
		/// </summary>
		/// <value>The DOM.</value>
		/// <remarks>If it's part of an expression, it returns the result of the 
		/// operator over the DOMs of the components.</remarks>
		public abstract float DOM { get; }

		/// <summary>
		/// OR operation with a DOM.
		/// </summary>
		/// <param name="val">Value.</param>
		public abstract void ORwithDOM(float val);

		/// <summary>
		/// Sets the DOM to zero.
		/// </summary>
		public abstract void ClearDOM();
	} 
}
