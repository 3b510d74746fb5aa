using UnityEngine;

namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// Implements a triangular-shapped fuzzy set.
	/// </summary>
	public class TriangleFuzzySet : FuzzySet
	{
		private float leftOffset;
		private float rightOffset;
		private float peak;

		/// <summary>
		/// Initializes a new instance of the <see cref="TriangleFuzzySet"/> class.
		/// </summary>
		/// <param name="peak">The value at which the Degree of Membership is 1.</param>
		/// <param name="leftOffset">Left offset from peak where DOM==0.</param>
		/// <param name="rightOffset">Right offset from peak where DOM==0.</param>
		public TriangleFuzzySet(float peak, float leftOffset, float rightOffset)
			: base(peak)
		{
			this.leftOffset = leftOffset;
			this.rightOffset = rightOffset;
			this.peak = peak;
		}


		/// <summary>
		/// Calculates the DOM for the value.
		/// </summary>
		/// <param name="val">Value.</param>
		/// <returns>The DOM.</returns>
		/// <remarks>Instead of using a mapping function, a simple expression based on line 
		/// equation is used.</remarks>
		public override float CalculateDOM(float val)
		{
			// With a zero-width side the line formulas would divide by zero at the peak, so that
			// case returns 1 first.
			if (peak == val)
			{
				if (leftOffset == 0 || rightOffset == 0)
				{
					return 1;
				}
			}
			if ((peak - leftOffset <= val) && val <= peak)
			{
				// Rising side: example peak 50, leftOffset 20, val 40 gives 10/20 = 0.5.
				return (val - (peak - leftOffset)) / leftOffset;
			}
			if ((peak < val) && (val < (peak + rightOffset)))
			{
				// Falling side: example peak 50, rightOffset 20, val 60 gives -0.5 + 1 = 0.5; the
				// right edge itself is excluded and gives 0.
				return (peak - val) / rightOffset + 1;
			}
			return 0;
		}
	}
}
