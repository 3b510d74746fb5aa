using System;
using AssemblyCSharp.Tests.Profiles;
using Calnorex.Commons.Injection;
using Calnorex.Game.Injection.Parsers;
using UnityEngine;

namespace AssemblyCSharp.Tests.Core
{
	/// <summary>
	/// Each test starts on a fresh engine world with a context that is not initialized.
	/// </summary>
	public abstract class CoreTest : EngineTest, IDisposable
	{
		protected CoreTest()
		{
			Context.Instance = null;
		}

		public new void Dispose()
		{
			Context.Instance = null;
			EngineHost.SceneBuilder = null;
			base.Dispose();
		}

		/// <summary>
		/// Initializes the context with the definitions of the text.
		/// </summary>
		protected static Context Load(string xml)
		{
			GameContextParser parser = new GameContextParser();
			parser.Parse(xml);
			Context.Instance.Init(parser.Definitions, parser.Listeners);
			return Context.Instance;
		}
	}
}
