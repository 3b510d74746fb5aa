namespace Calnorex.Commons.Services.Randoms
{
	/// <summary>
	/// Always gives the seed it was made with, so a random sequence can be replayed.
	/// </summary>
	public class FixedSeedGenerator : ISeedGenerator
	{
		private readonly int seed;

		public FixedSeedGenerator(int seed)
		{
			this.seed = seed;
		}

		public int Generate()
		{
			return seed;
		}
	}
}
