using Calnorex.Commons.Settings.Parsers.Dtos;

namespace Calnorex.Commons.Settings.Parsers
{
	/// <summary>
	/// Reads the general settings file: the stats, the speed-up costs and the daily bonus grids.
	/// The game maps them.
	/// </summary>
	public abstract class GeneralSettingsParser : BaseSettingsParser<GeneralConfigDto>
	{
		protected GeneralSettingsParser(string path) : base(path)
		{
		}
	}
}
