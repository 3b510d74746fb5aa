using System;

namespace Calnorex.Commons.Services.Randoms
{
	/// <summary>
	/// Random values from a sequence started at a seed: the same seed gives the same values in the
	/// same order. GenerateSeed takes a new seed from the SeedGenerator, or from the clock when
	/// there is none.
	/// </summary>
	public class RandomService : IRandomService
	{
		private Random random;
		private int seed;
		private int lastInteger;

		/// <summary>
		/// The generator GenerateSeed takes the next seed from.
		/// </summary>
		public ISeedGenerator SeedGenerator { get; set; }

		public RandomService()
		{
			Reset(Environment.TickCount);
		}

		public void GenerateSeed()
		{
			Reset(SeedGenerator != null ? SeedGenerator.Generate() : Environment.TickCount);
		}

		private void Reset(int newSeed)
		{
			seed = newSeed;
			random = new Random(newSeed);
			lastInteger = 0;
		}

		public int GetSeed()
		{
			return seed;
		}

		public int LastInteger()
		{
			return lastInteger;
		}

		public int Integer()
		{
			lastInteger = random.Next(-int.MaxValue, int.MaxValue);
			return lastInteger;
		}

		public int UnsignedInteger()
		{
			return Integer() & int.MaxValue;
		}

		public double Double()
		{
			return (double)UnsignedInteger() / int.MaxValue;
		}

		public bool Boolean()
		{
			return (Integer() & 1) == 1;
		}

		public int LessThan(int ceil)
		{
			return (int)(UnsignedInteger() % (long)ceil);
		}

		public int Between(int min, int max)
		{
			return min + LessThan(max - min + 1);
		}
	}
}
