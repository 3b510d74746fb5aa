/*
 * Loads each language's string table once, on first use, into a shared lookup keyed by language.
 */
using System.Collections.Generic;
using Calnorex.Game.Locale;

public class LocaleDictionary
{
	public static Dictionary<string, Dictionary<string, string>> dictionary;

	static LocaleDictionary()
	{
		dictionary = new Dictionary<string, Dictionary<string, string>>();

		foreach (string str in GameI18n.LANGS)
		{
			// Assigning through the indexer means a repeated language overwrites the earlier entry
			// instead of throwing.
			dictionary[str] = GameI18n.LoadFromResources(str);
		}
	}
}
