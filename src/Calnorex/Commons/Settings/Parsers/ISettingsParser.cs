/*
 * Parses settings as an IEnumerator, exposing NumObjects and TotalObjects counts.
 */
using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Settings.Parsers
{
	public interface ISettingsParser
	{
		int NumObjects { get; }

		int TotalObjects { get; }

		IEnumerator Parse(ParserContext context);
	}
}
