/*
 * An actor made before any context exists is neither injected nor initialized, even after frames.
 * Loading a context injects its basicEventManager field and then calls Init, which already sees
 * the field set. After Remove and one frame, Unity's overloaded equality reports the destroyed
 * actor as null.
 */
using Calnorex.Commons.Events;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Core
{
	public class ActorTests : CoreTest
	{
		public class WaitingActor : Actor
		{
			public BasicEventManager basicEventManager;
			public bool HadManagerAtInit;

			protected override void Init()
			{
				HadManagerAtInit = basicEventManager != null;
			}
		}

		[Fact]
		public void AnActorThatRequiresTheContextIsInjectedAndInitializedOnceTheContextIsReady()
		{
			WaitingActor actor = new GameObject("actor").AddComponent<WaitingActor>();
			EngineHost.Frame();
			EngineHost.Frame();
			Assert.False(actor.Initialized);

			Load("<context><object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/></context>");

			Assert.True(actor.Initialized);
			Assert.True(actor.HadManagerAtInit);

			actor.Remove();
			EngineHost.Frame();
			Assert.True(actor == null);
		}
	}
}
