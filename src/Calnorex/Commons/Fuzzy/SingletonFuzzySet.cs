/*
 * Fuzzy set giving DOM 1 only to a value exactly equal, as a float, to the one it was built with,
 * else 0.
 */
using UnityEngine;

namespace Calnorex.Commons.Fuzzy
{
	public class SingletonFuzzySet : FuzzySet
	{
		private float value;

		public SingletonFuzzySet(float val)
			: base(val)
		{
			value = val;
		}

		public override float CalculateDOM(float val)
		{
			if (val == value)
			{
				return 1.0f;
			}
			return 0f;
		}
	}
}
