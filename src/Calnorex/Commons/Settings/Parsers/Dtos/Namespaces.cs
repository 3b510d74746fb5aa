namespace Calnorex.Commons.Settings.Parsers.Dtos
{
	/// <summary>
	/// The XML namespaces of the settings schemas that several DTOs share.
	/// </summary>
	public static class Namespaces
	{
		public const string Lock = "http://www.calnorex.com/schema/game/lock";

		public const string TradeValue = "http://www.calnorex.com/schema/game/tradevalue";

		public const string Stat = "http://www.calnorex.com/schema/game/stat";

		public const string Function = "http://www.calnorex.com/schema/game/function";

		public const string Matcher = "http://www.calnorex.com/schema/game/matcher";

		public const string Stateful = "http://www.calnorex.com/schema/game/stateful";

		public const string Notifications = "http://www.calnorex.com/schema/game/notification";

		public const string HighScore = "http://www.calnorex.com/schema/game/highscore";

		/// <summary>
		/// XML Schema instance, for xsi:schemaLocation.
		/// </summary>
		public const string Schema = "http://www.w3.org/2001/XMLSchema-instance";
	}
}
