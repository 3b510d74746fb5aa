using UnityEngine;

namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// Base class to a set.
	/// </summary>
	public abstract class FuzzySet
	{
		/// <summary>
		/// Holds the actual DOM for the set.
		/// </summary>
		private float dom;
		
		/// <summary>
		/// Sets this instance.
		/// </summary>
		/// <param name="value">Value used to build the set.</param>
		/// <returns>The DOM (Degree of Membership) for the value.</returns>
		public abstract float CalculateDOM(float val);

		/// <summary>
		/// Initializes a new instance of the <see cref="FuzzySet"/> class.
		/// </summary>
		/// <param name="representativeValue">Value for which this set has its maximum value [0,1].</param>
		public FuzzySet(float representativeValue)
		{
			dom = 0;
			RepresentativeValue = representativeValue;
		}

		/// <summary>
		/// Gets or sets the degree of membership.
		/// </summary>
		/// <value>The DOM.</value>
		public float DOM
		{
			get { return dom;}
			// The setter clamps to [0,1]; ORwithDOM writes the field directly and skips the clamp.
			set { dom = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// Gets which value has the maximum DOM for the set.
		/// </summary>
		/// <value>The representative value.</value>
		public float RepresentativeValue {get; protected set;}

		#region internal
		/// <summary>
		/// OR operation with a DOM.
		/// </summary>
		/// <param name="val">Value.</param>
		public void ORwithDOM(float val)
		{
			// Takes the max, so a DOM only rises until it is cleared.
			dom = Mathf.Max(val, dom);
		} 
		#endregion
	}
}
