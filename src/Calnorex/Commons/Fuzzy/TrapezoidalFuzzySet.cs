using UnityEngine;

namespace Calnorex.Commons.Fuzzy
{
	public class TrapezoidalFuzzySet : FuzzySet
	{
		private float a;
		private float b;
		private float c;
		private float d;

		/// <summary>
		/// Initializes a new instance of the TrapezoidalFuzzySet.
		/// </summary>
		/// <param name="a">Value at which the set DOM==0 and starts to
		/// increase to the top.</param>
		/// <param name="b">Value at which the top starts.</param>
		/// <param name="c">Value at which the top ends.</param>
		/// <param name="d">Value at which the DOM==0.</param>
		public TrapezoidalFuzzySet(float a, float b, float c, float d)
			: base(0.5f * (b + c))
		{
			this.a = a;
			// The representative value is the middle of the flat top, for example 0.5*(25+35) =
			// 30.
			this.b = b;
			this.c = c;
			this.d = d;
		}

		public override float CalculateDOM(float val)
		{
			// Checks run in order, so shared edges resolve to the first match: val == b gives
			// (b-a)/(b-a) = 1.
			if (val <= a)
			{
				return 0;
			}
			if (a <= val && val <= b)
			{
				// Divides by b - a, which is zero when a == b.
				return (val - a) / (b - a);
			}
			if (b <= val && val <= c)
			{
				return 1;
			}
			if (c <= val && val <= d)
			{
				// Example: c=35, d=60, val=50 gives 10/25 = 0.4.
				return (d - val) / (d - c);
			}
			return 0;
		}
	}
}
