using UnityEngine;

namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// Fuzzy logic AND operator for terms.
	/// </summary>
	/// <remarks><code>FzAND AndTerm = new FzAND(FzVeryTall, FzOld, FzLightWeight);
	/// rule.SetAntecedent(AndTerm);</code></remarks>
	public class FzAND : FuzzyTerm
	{
		/// <summary>
		/// Holds the list of fuzzy terms linked by the operator.
		/// </summary>
		private FuzzyTerm[] terms;

		/// <summary>
		/// Initializes a new instance of the <see cref="FzAND"/> class.
		/// </summary>
		/// <param name="t">Array of fuzzy terms.</param>
		public FzAND(params FuzzyTerm[] t)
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
			return new FzAND(terms);
		}

		/// <summary>
		/// Gets the DOM of the term.
		/// </summary>
		/// <value>The DOM.</value>
		/// <remarks>The AND operator is the minimum value of the components DOM.</remarks>
		public override float DOM
		{
			get
			{
				// With no terms this returns float.MaxValue, not a DOM in [0,1].
				float smallest = float.MaxValue;
				foreach (var term in terms)
				{
					smallest = Mathf.Min(smallest, term.DOM);
				}
				return smallest;
			}
		}

		/// <summary>
		/// Sets the DOM to zero.
		/// </summary>
		public override void ClearDOM()
		{
			// The consequent is cleared by clearing every child set.
			foreach (var term in terms)
			{
				term.ClearDOM();
			}
		}

		/// <summary>
		/// OR operation with a DOM.
		/// </summary>
		/// <param name="val">Value.</param>
		public override void ORwithDOM(float val)
		{
			// Pushes the same DOM into every child, so all sets in the AND are raised together.
			foreach (var term in terms)
			{
				term.ORwithDOM(val);
			}
		}
	}
}
