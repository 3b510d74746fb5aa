using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Settings.Parsers
{
	public static class SettingsParserExtensions
	{
		/// <summary>
		/// Runs the parser on the running load's context (ParserContextHolder). What its coroutine
		/// yields is handled here: a nested coroutine runs in place, settings are added to the
		/// model, any other value is pushed on the context for the parser to Pop; null waits a
		/// frame.
		/// </summary>
		public static IEnumerator Execute(this ISettingsParser parser)
		{
			ParserContext context = ParserContextHolder.Context;
			var running = new Stack<IEnumerator>();
			running.Push(parser.Parse(context));
			while (running.Count > 0)
			{
				IEnumerator current = running.Peek();
				if (!current.MoveNext())
				{
					running.Pop();
					continue;
				}
				object yielded = current.Current;
				if (yielded is IEnumerator)
				{
					running.Push((IEnumerator)yielded);
				}
				else if (yielded is ISettings)
				{
					context.Settings = (ISettings)yielded;
				}
				else if (yielded != null)
				{
					context.Push(yielded);
				}
				else
				{
					yield return null;
				}
			}
		}
	}
}
