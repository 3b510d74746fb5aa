namespace Calnorex.Game.Settings
{
	/// <summary>
	/// The XML namespaces of the game's own settings schemas.
	/// </summary>
	public static class SettingNamespaces
	{
		public const string Combats = "http://www.calnorex.com/schema/game/combat";
	}
}
