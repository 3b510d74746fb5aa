using System.Collections;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Injection.Parsers;

namespace Calnorex.Commons.Loading
{
	/// <summary>
	/// Reads the context definitions with the parser and initializes the context. The context
	/// outlives a reload of the application, so when it is already initialized there is nothing
	/// to do and the task weighs 0.
	/// </summary>
	public abstract class ContextLoadingTask : BaseLoadingTask
	{
		public ContextLoadingTask(float weight = 1f) : base(weight)
		{
			if (Context.Instance.Initialized)
			{
				Weight = 0f;
			}
		}

		protected abstract ContextParser Parser
		{
			get;
		}

		public override IEnumerator Update()
		{
			if (Context.Instance.Initialized)
			{
				yield break;
			}
			ContextParser parser = Parser;
			IEnumerator parse = parser.Parse();
			while (parse.MoveNext())
			{
				yield return parse.Current;
			}
			Context.Instance.Init(parser.Definitions, parser.Listeners);
		}
	}
}
