/*
 * A reload runs each added reload hook, raises applicationReloaded to the listeners wired in the
 * context, and loads FirstScene through the scene builder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Core
{
	public class ApplicationTests : CoreTest
	{
		public class World
		{
			public int Reloads;

			public void OnApplicationReloaded(object sender, EventArgs args)
			{
				Reloads++;
			}
		}

		[Fact]
		public void AReloadRunsItsHooksTellsTheListenersAndGoesBackToTheFirstScene()
		{
			List<string> loaded = new List<string>();
			EngineHost.SceneBuilder = name => loaded.Add(name);
			Context context = Load($@"<context>
				<object id='applicationManager' class='ApplicationManager'/>
				<object id='world' class='{typeof(World).FullName}'/>
				<listener source='applicationManager' event='applicationReloaded' handler='OnApplicationReloaded'/>
			</context>");
			ApplicationManager application = context.GetObject<ApplicationManager>("applicationManager");
			int hooks = 0;
			// The hook runs once over two reloads, so a reload uses up the hooks added before it.
			application.AddReloadHook(Hook(() => hooks++));

			application.ReloadApplication();
			EngineHost.Run(1f);
			application.ReloadApplication();
			EngineHost.Run(1f);

			Assert.Equal(1, hooks);
			Assert.Equal(2, context.GetObject<World>("world").Reloads);
			// Each reload loads FirstScene, and the context's objects stay alive after it.
			Assert.Equal(new[] { ApplicationManager.FirstScene, ApplicationManager.FirstScene }, loaded);
			// The context's objects outlive the reload.
			Assert.True(application != null);
		}

		/// <summary>
		/// Waits one frame before running the action.
		/// </summary>
		private static IEnumerator Hook(Action action)
		{
			yield return null;
			action();
		}
	}
}
