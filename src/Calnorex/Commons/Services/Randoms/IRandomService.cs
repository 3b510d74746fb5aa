namespace Calnorex.Commons.Services.Randoms
{
	/// <summary>
	/// Random values built on a seed; GetSeed reports the one in use, so results can be reproduced.
	/// </summary>
	public interface IRandomService
	{
		/// <summary>
		/// Generates a seed using the default seed generator.
		/// </summary>
		void GenerateSeed();

		/// <summary>
		/// Returns the current seed (last used).
		/// </summary>
		/// <returns>The seed.</returns>
		int GetSeed ();
		
		/// <summary>
		/// Returns the last integer generated. [-Int.MaxValue, Int.MaxValue]
		/// </summary>
		/// <returns>The last integer.</returns>
		int LastInteger ();

		/// <summary>
		/// Returns a signed integer. [-Int.MaxValue, Int.MaxValue]
		/// </summary>
		/// <returns>A random integer.</returns>
		int Integer ();

		/// <summary>
		/// Returns the next unsigned integer. [0x00000000, 0x7FFFFFFF]
		/// </summary>
		/// <returns>The next integer.</returns>
		int UnsignedInteger ();

		/// <summary>
		/// Returns a random double [0.0, 1.0]
		/// </summary>
		/// <returns>The normalized double.</returns>
		double Double ();

		/// <summary>
		/// Returns a random boolean value.
		/// </summary>
		/// <returns>The boolean.</returns>
		bool Boolean ();

		/// <summary>
		/// Returns an integer less than the given ceil.
		/// </summary>
		/// <param name="ceil">Ceil.</param>
		int LessThan (int ceil);

		/// <summary>
		/// Returns a random between some range
		/// </summary>
		/// <returns>A value between [min, max]</returns>
		/// <param name="min">minimum.</param>
		/// <param name="max">maximum.</param>
		int Between (int min, int max);
	}
}
