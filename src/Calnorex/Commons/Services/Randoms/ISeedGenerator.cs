namespace Calnorex.Commons.Services.Randoms
{
	/// <summary>
	/// Supplies seeds to IRandomService.GenerateSeed.
	/// </summary>
	public interface ISeedGenerator
	{
		/// <summary>
		/// Generate a seed
		/// </summary>
		/// <returns>A seed as an integer.</returns>
		int Generate();
	}
}
