using UnityEngine;

namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// Fuzzy logic OR operator for terms.
	/// </summary>
	/// <remarks><code>FzOR ORTerm = new FzOR(FzLightWeight, FzVeryTall, FzOld);
	/// rule.SetAntecedent(ORTerm);</code></remarks>
	public class FzOR : FuzzyTerm
	{
		/// <summary>
		/// Holds the list of fuzzy terms linked by the operator.
		/// </summary>
		private FuzzyTerm[] terms;

		/// <summary>
		/// Initializes a new instance of the <see cref="FzOR"/> class.
		/// </summary>
		/// <param name="t">Array of fuzzy terms.</param>
		public FzOR(params FuzzyTerm[] t)
		{
			terms = new FuzzyTerm[t.Length];
			for (int i = 0; i < t.Length; ++i)
			{
				terms[i] = t[i].Clone();
			}
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override FuzzyTerm Clone()
		{
			return new FzOR(terms);
		}

		/// <summary>
		/// Gets the DOM of the term.
		/// </summary>
		/// <value>The DOM.</value>
		/// <remarks>The OR operator is the maximum value of the components DOM.</remarks>
		public override float DOM
		{
			get
			{
				// With no terms this returns float.MinValue, not a DOM in [0,1].
				float largest = float.MinValue;
				foreach (var term in terms)
				{
					largest = Mathf.Max(largest, term.DOM);
				}
				return largest;
			}
		}

		/// <summary>
		/// Sets the DOM to zero.
		/// </summary>
		public override void ClearDOM() { }
		
		/// <summary>
		/// OR operation with a DOM.
		/// </summary>
		/// <param name="val">Value.</param>
		public override void ORwithDOM(float val)
		{
			// Pushes the same DOM into every child set.
			foreach (var term in terms)
			{
				term.ORwithDOM(val);
			}
		}
	}
}
