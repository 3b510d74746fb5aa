using System;
using UnityEngine;
using System.Collections.Generic;

namespace Calnorex.Commons.Fuzzy
{
	/// <summary>
	/// A variable made of fuzzy sets.
	/// </summary>
	public class FuzzyVar
	{
		/// <summary>
		/// A list of fuzzy sets.
		/// </summary>
		private Dictionary<string, FuzzySet> memberSets = new Dictionary<string, FuzzySet>();

		/// <summary>
		/// Initializes a new instance of the <see cref="FuzzyVar"/> class.
		/// </summary>
		public FuzzyVar()
		{
			// The range starts at 0..0 and only widens, so it always includes 0 even if every set
			// lies above or below it.
			MinRange = 0;
			MaxRange = 0;
		}

		/// <summary>
		/// Gets the minimum range.
		/// </summary>
		/// <value>The minimum range.</value>
		public float MinRange { get; private set;}

		/// <summary>
		/// Gets the max range.
		/// </summary>
		/// <value>The max range.</value>
		public float MaxRange { get; private set;}
		
		/// <summary>
		/// Ajust the min and max range.
		/// </summary>
		/// <param name="min">Min.</param>
		/// <param name="max">Max.</param>
		private void AdjustRangeToFit(float min, float max)
		{
			// Only widens; sets built with float.MinValue or float.MaxValue make the range that
			// wide.
			MinRange = Mathf.Min(MinRange, min);
			MaxRange = Mathf.Max(MaxRange, max);
		}
		
		/// <summary>
		/// Add a new triangle set to the variable.
		/// </summary>
		/// <param name="name">Name of the set, used as a reference to get it later.</param>
		/// <param name="minBound">Minimal value that has DOM>0 for the set.</param>
		/// <param name="peak">The value with DOM==1.</param>
		/// <param name="maxBound">Maximum value that has DOM>0 for the set.</param>
		/// <returns>A fuzzy set (term).</returns>
		/// <remarks>Aways create sets from lesser to higher peak, 
		/// or the BoundX won't be adjusted correctly.</remarks>
		/// <example>
		/// { LOW, MEDIUM, HIGH }
		/// <code>fuzzy.AddTriangleSet("LOW",float.MinValue,10,50);
		///	 fuzzy.AddTriangleSet("MEDIUM",30,50,70);
		///  fuzzy.AddTriangleSet("HIGH",50,70,float.MaxValue);</code>
		/// </example>
		public FzSet AddTriangleSet(string name, float minBound, float peak, float maxBound)
		{
			// Turned into offsets from the peak: for 30,50,70 the set has peak 50 and offsets 20
			// and 20.
			var set = new TriangleFuzzySet(peak, peak - minBound, maxBound - peak);

			AdjustRangeToFit(minBound,maxBound);

			// Dictionary.Add throws on a duplicate name, but only after the range has already been
			// widened.
			memberSets.Add(name,set);
		
			return new FzSet(set);
		}

		/// <summary>
		/// Add a new trapezoidal set to the variable.
		/// </summary>
		/// <param name="name">Name of the set, used as a reference to get it later.</param>
		/// <param name="a">Minimal value that has DOM>0 for the set.</param>
		/// <param name="b">The value that starts the peak (DOM==1).</param>	
		/// <param name="c">The value that ends the peak (DOM==1).</param>	
		/// <param name="d">Maximum value that has DOM>0 for the set.</param>
		/// <returns>A fuzzy set (term).</returns>
		/// <example>
		/// { LOW, MEDIUM, HIGH }
		/// <code>fuzzy.AddTrapezoidalSet("LOW",float.MinValue,5,10,25);
		///	 fuzzy.AddTrapezoidalSet("MEDIUM",15,25,35,60);
		///  fuzzy.AddTrapezoidalSet("HIGH",50,70,100,float.MaxValue);</code>
		/// </example>
		public FzSet AddTrapezoidalSet(string name, float a, float b, float c, float d)
		{
			var set = new TrapezoidalFuzzySet(a, b, c, d);

			// The range is widened before the duplicate check, so a rejected set still changes it.
			AdjustRangeToFit(a,d);
			if (!memberSets.ContainsKey(name))
				memberSets.Add(name, set);
			else
				throw new Exception(string.Format("key {0} already exists.", name));

			return new FzSet(set);
		}

		public FzSet AddSingletonSet(string name, float val)
		{
			var set = new SingletonFuzzySet(val);
			// The range is widened before the duplicate check, so a rejected set still changes it.
			AdjustRangeToFit(val, val);
			if (!memberSets.ContainsKey(name))
				memberSets.Add(name, set);
			else
				throw new Exception(string.Format("key {0} already exists.", name));

			return new FzSet(set);
		}

		/// <summary>
		/// Sends a new value into the variable.
		/// </summary>
		/// <param name="val">Value.</param>
		/// <remarks>The method calculates the DOM of the value for each set.</remarks>
		public void Fuzzify(float val)
		{
			// Values outside every set throw here instead of getting zero membership.
			if (val < MinRange || val > MaxRange)
			{
				throw new ArgumentException("value is out of range.");
			}
			foreach (var set in memberSets.Values)
			{
				// Each set's DOM is overwritten, not ORed, so each call replaces the last one.
				float res = set.CalculateDOM(val);
				set.DOM = res;
			}
		}

		/// <summary>
		/// Defuzzifies the variable with a method as the sets were 
		/// singletons.
		/// </summary>
		/// <remarks>The Representative value is multiply by its DOM and 
		/// all those values are add and then the result is divided by the 
		/// sum of the DOMs.</remarks>
		/// <returns>Defuzzified result or 0 if the sumDOM is 0.</returns>
		public float DefuzzifyMaxAv()
		{
			float bottom = 0;
			float top = 0;

			foreach (var set in memberSets.Values)
			{
				bottom += set.DOM;
				top += set.RepresentativeValue * set.DOM;
			}

			// No membership anywhere gives 0 instead of dividing by zero.
			if (Mathf.Approximately(0f,bottom))
			{
				return 0;
			}
			// Example: DOMs 0.5 and 0.25 with representative values 10 and 70 give (5 + 17.5) /
			// 0.75 = 30.
			return top / bottom;
		}

		/// <summary>
		/// Defuzzifies the var using a method that takes 
		/// the centroid of sets combined on.
		/// </summary>
		/// <param name="numSamples">Number samples.</param>
		/// <remarks>Calculates the summed area under each of the subsets (using rectangles to 
		/// represent the subsets) and takes the centroid of each. These centroids and sums 
		/// are then used to obtain a mean of the centroids. Given that 
		/// (numSamples*Variable.Span)/100 gives the partition width, 
		/// the approximation is given by:
		/// 
		/// X(CM)=
		/// 
		/// (PW(A1X1 + A2X2 + A3X3 + ... AnXn)))
		/// 
		///---------------------------------------------------
		/// 
		///	(A1 + A2 + A3 ... + AN)
		/// 
		///	where Ai=area of rectangle,
		///	Xi=midpoint of rectangle
		///	i=the current sample
		///	n=numSamples
		/// </remarks>
		/// <returns>Defuzzified value.</returns>
		public float DeFuzzifyCentroid(int numSamples)
		{
			// Example: range 0..60 with 30 samples gives a step of 2; samples run from 2 up to 60,
			// so MinRange itself is never sampled.
			double stepSize = ((double)MaxRange - MinRange) / numSamples;
			float totalArea = 0;
			double sumOfMoments = 0;

			for (int samp = 1; samp <= numSamples; ++samp)
			{
				foreach (var set in memberSets.Values)
				{
					float contribution = set.CalculateDOM((float)(MinRange + samp * stepSize));
					float height = set.DOM;
					// Each set's shape is cut at its current DOM, and the pieces of all sets at
					// one sample are added up.
					float area = Mathf.Min(contribution, height);
					totalArea += area;
					sumOfMoments += (MinRange + (samp * stepSize)) * area;
				}
			}
			
			// No area gives 0 instead of dividing by zero.
			if (Mathf.Approximately(0f,totalArea))
			{
				return 0;
			}
			return (float)(sumOfMoments / totalArea);
		} 

		public void Dump()
		{
			Debug.Log(string.Format("min: {0}, max: {1}", MinRange, MaxRange));
			foreach (var entry in memberSets)
			{
				Debug.Log(string.Format("set {0}: {1}", entry.Key, entry.Value.DOM));
			}
		}
	} 
}
