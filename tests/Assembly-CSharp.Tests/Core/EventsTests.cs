/*
 * Checks event delivery on two dispatchers. The basic manager routes each event type to plain,
 * id-filtered and predicate-filtered handlers until they are removed one at a time or by owner. A
 * weak event keeps running its handlers through a forced collection until one is removed.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Game.Events.Misc;
using Xunit;

namespace AssemblyCSharp.Tests.Core
{
	public class EventsTests
	{
		private class Listener
		{
			public readonly List<string> Heard = new List<string>();

			/// <summary>
			/// Records the target id. The assertions expect "Victory" for a won map change and
			/// "Defeat-7" for a lost one built with 7.
			/// </summary>
			public void OnMapChange(object sender, MapChangeEventArgs args)
			{
				Heard.Add((string)args.TargetId);
			}
		}

		[Fact]
		public void TheEventManagerDeliversToTheHandlersAddedForAnEventAndNotAfterTheyAreRemoved()
		{
			BasicEventManager manager = new BasicEventManager();
			Listener all = new Listener();
			Listener defeat = new Listener();
			Listener victories = new Listener();
			Listener other = new Listener();
			manager.AddHandler<MapChangeEventArgs>(all.OnMapChange);
			manager.AddHandler<MapChangeEventArgs>(defeat.OnMapChange, "Defeat-7");
			manager.AddHandler<MapChangeEventArgs>(victories.OnMapChange, args => args.Victory);
			manager.AddHandler<WelcomeEventArgs>((sender, args) => other.Heard.Add("welcome"));

			// The first dispatch reaches all and victories, and the second reaches all and defeat.
			// After the removals, the third reaches nobody and the fourth reaches only victories.
			manager.Dispatch(this, new MapChangeEventArgs(true, 7));
			manager.Dispatch(this, new MapChangeEventArgs(false, 7));
			manager.RemoveHandler<MapChangeEventArgs>(all.OnMapChange);
			// Drops every handler whose target is the defeat listener, without naming the method.
			manager.RemoveHandlers(defeat);
			manager.Dispatch(this, new MapChangeEventArgs(false, 7));
			manager.Dispatch(this, new MapChangeEventArgs(true, 8));

			Assert.Equal(new[] { "Victory", "Defeat-7" }, all.Heard);
			Assert.Equal(new[] { "Defeat-7" }, defeat.Heard);
			Assert.Equal(new[] { "Victory", "Victory" }, victories.Heard);
			Assert.Empty(other.Heard);
		}

		[Fact]
		public void AWeakEventKeepsALambdaHandlerAndDropsARemovedOne()
		{
			WeakEvent<EventArgs> closed = new WeakEvent<EventArgs>();
			int calls = 0;
			// Only the weak event holds this lambda, so the forced collection below checks that it
			// still runs on both dispatches.
			closed.AddHandler((sender, args) => calls++);
			Listener listener = new Listener();
			EventHandler<EventArgs> handler = (sender, args) => listener.Heard.Add("closed");
			closed.AddHandler(handler);
			GC.Collect();
			GC.WaitForPendingFinalizers();

			closed.Dispatch(this, EventArgs.Empty);
			closed.RemoveHandler(handler);
			closed.Dispatch(this, EventArgs.Empty);

			Assert.Equal(2, calls);
			Assert.Single(listener.Heard);
		}
	}
}
