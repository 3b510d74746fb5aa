/*
 * Points the common context parser at a single file, Filename, given without its extension.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection.Parsers;

namespace Calnorex.Game.Injection.Parsers
{
    /// <summary>
    /// Reads the game's context definitions, Resources/Data/context.xml.
    /// </summary>
    public class GameContextParser : ContextParser
    {
        public const string Filename = "Data/context";

        protected override IEnumerable<string> GetFilenames()
        {
            yield return Filename;
        }
    }
}
