namespace Calnorex.Commons.Settings.Parsers
{
	/// <summary>
	/// The context of the settings load that is running, for mappers that have no other way to
	/// it; null between loads.
	/// </summary>
	public static class ParserContextHolder
	{
		public static ParserContext Context { get; set; }
	}
}
