/*
 * Seedable integer source; LastInteger exposes the value last produced alongside NextInteger.
 */
namespace Calnorex.Commons.Services.Randoms
{
	public interface IRandomGenerator
	{
		int Seed { get; set; }

		int LastInteger { get; }

		int NextInteger ();		
	}
}
