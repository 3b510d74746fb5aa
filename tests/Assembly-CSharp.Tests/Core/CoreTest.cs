using System;
using Calnorex.Commons.Injection;
using Calnorex.Game.Injection.Parsers;
using UnityEngine;

namespace AssemblyCSharp.Tests.Core
{
	/// <summary>
	/// Each test starts with an empty engine world and a context that is not initialized.
	/// </summary>
	public abstract class CoreTest : IDisposable
	{
		protected CoreTest()
		{
			EngineHost.Reset();
			Context.Instance = null;
		}

		public void Dispose()
		{
			Context.Instance = null;
			EngineHost.SceneBuilder = null;
			EngineHost.Reset();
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
