namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// Contains a reference to a fuzzy set.
	/// </summary>
	public class FzSet : FuzzyTerm
	{
		/// <summary>
		/// Shared, not copied: every FzSet for the same set writes the same DOM.
		/// </summary>
		private FuzzySet set;

		/// <summary>
		/// Initializes a new instance of the <see cref="FzSet"/> class.
		/// </summary>
		/// <param name="set">The set.</param>
		public FzSet(FuzzySet set)
		{
			this.set = set;
		}

		/// <summary>
		/// Gets the DOM of the term.
		/// </summary>
		/// <value>The DOM.</value>
		public override float DOM
		{
			get { return set.DOM; }
		}

		/// <summary>
		/// OR operation with a DOM.
		/// </summary>
		/// <param name="val">Value.</param>
		public override void ORwithDOM(float val)
		{
			set.ORwithDOM(val);
		}

		/// <summary>
		/// Sets the DOM to zero.
		/// </summary>
		public override void ClearDOM()
		{
			// Goes through the clamping setter; 0 is already in range.
			set.DOM = 0;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override FuzzyTerm Clone()
		{
			return new FzSet(set);
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[FzSet:  DOM={0}]", DOM);
		}
	}
}
