/*
 * Exercises the injection context built from XML definitions: objects found by id, by type and by
 * member name, list properties built with constructor arguments, and listener wiring that
 * RemoveObject undoes. Objects of a scope are built only when it loads and dropped when another
 * loads. The shipped loading task is checked last. Name<T> gives the full type name, with the '+'
 * form for these nested classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.World;
using Calnorex.Game.Loading;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Core
{
	public class ContextTests : CoreTest
	{
		public class Repository
		{
		}

		public interface IGreeter
		{
		}

		public class Greeter : IGreeter
		{
			public Repository Repository { get; set; }
		}

		public class Notifier
		{
			public event EventHandler Notified;

			public void Notify()
			{
				Notified?.Invoke(this, EventArgs.Empty);
			}
		}

		public class Client
		{
			/// <summary>
			/// Store is injected by the id "store" and greeter by its type, IGreeter; the test
			/// shows EventManager gets the basicEventManager object though it has no attribute.
			/// </summary>
			[Inject("store")] public Repository Store;
			[Inject] private IGreeter greeter;
			private BasicEventManager EventManager { get; set; }
			public int Notifications;

			public IGreeter Greeter => greeter;
			public BasicEventManager Events => EventManager;

			public void OnNotified(object sender, EventArgs args)
			{
				Notifications++;
			}
		}

		public class Worlds
		{
			/// <summary>
			/// Filled from a list of two WorldScope objects; the first constructor argument becomes
			/// Scope.
			/// </summary>
			public List<WorldScope> WorldsScopes;
		}

		public class CombatService
		{
			/// <summary>
			/// Counts constructions across instances; the test constructor resets it because xUnit
			/// builds a new test class object for each test.
			/// </summary>
			public static int Built;

			public CombatService()
			{
				Built++;
			}

			public Transform TerrainContainer { get; set; }
		}

		private static string Name<T>() => typeof(T).FullName;

		public ContextTests()
		{
			CombatService.Built = 0;
		}

		[Fact]
		public void AnObjectIsInjectedByIdByTypeAndByNameAndItsHandlersAreWired()
		{
			Context context = Load($@"<context>
				<object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
				<object id='store' class='{Name<Repository>()}'/>
				<object id='repository' class='{Name<Repository>()}'/>
				<object id='greeter' class='{Name<Greeter>()}'/>
				<object id='notifier' class='{Name<Notifier>()}'/>
				<object id='worlds' class='{Name<Worlds>()}'>
					<property name='WorldsScopes'><list>
						<object class='Calnorex.Commons.World.WorldScope'><arg value='Fortress'/><arg value='Town'/></object>
						<object class='Calnorex.Commons.World.WorldScope'><arg value='Combat'/><arg value='Combat'/></object>
					</list></property>
				</object>
				<listener source='notifier' event='Notified' handler='OnNotified'/>
			</context>");

			Client client = new Client();
			context.InitObject(client);

			Assert.Same(context.GetObject<Repository>("store"), client.Store);
			Assert.Same(context.GetObject<IGreeter>(), client.Greeter);
			Assert.Same(context.GetObject<BasicEventManager>("basicEventManager"), client.Events);
			// An object the context builds gets the object named like its member.
			Assert.Same(context.GetObject<Repository>("repository"), context.GetObject<Greeter>("greeter").Repository);
			// Greeter gets the object with id "repository", not "store", because its property is
			// named Repository.
			Assert.Equal(new[] { "Fortress", "Combat" }, context.GetObject<Worlds>("worlds").WorldsScopes.ConvertAll(w => w.Scope));

			Notifier notifier = context.GetObject<Notifier>("notifier");
			notifier.Notify();
			// After RemoveObject the client no longer hears Notified, so only the first notify is
			// counted.
			context.RemoveObject(client);
			notifier.Notify();
			Assert.Equal(1, client.Notifications);
		}

		[Fact]
		public void AScopesObjectsAreBuiltWhenItLoadsAndDroppedWhenTheNextLoads()
		{
			Context context = Load($@"<context>
				<scope name='Combat'><object id='combatService' class='{Name<CombatService>()}'/></scope>
				<scope name='Town'></scope>
			</context>");
			// Scope objects are not built when the context loads.
			Assert.Equal(0, CombatService.Built);
			Assert.Null(context.GetObjectOrDefault<CombatService>("combatService"));

			Transform terrain = new GameObject("terrain").transform;
			// The Reference adds terrainContainer as an object while the scope is loaded;
			// CombatService gets it through the like-named property.
			context.LoadScope("Combat", new Reference("terrainContainer", terrain));
			Assert.Equal(1, CombatService.Built);
			CombatService service = context.GetObject<CombatService>("combatService");
			Assert.Same(terrain, service.TerrainContainer);
			Assert.Same(terrain, context.GetObject<Transform>("terrainContainer"));

			// Loading Town drops Combat's objects and the reference: one lookup gives null, the
			// other throws.
			context.LoadScope("Town");
			Assert.Null(context.GetObjectOrDefault<CombatService>("combatService"));
			Assert.Throws<KeyNotFoundException>(() => context.GetObject<Transform>("terrainContainer"));

			// Loading Combat again builds a new service.
			context.LoadScope("Combat");
			Assert.NotSame(service, context.GetObject<CombatService>("combatService"));
			Assert.Equal(2, CombatService.Built);
		}

		[Fact]
		public void TheContextLoadingTaskBuildsTheShippedContext()
		{
			// Running the task's enumerator to the end loads the context without any engine frame.
			GameContextLoadingTask task = new GameContextLoadingTask();
			IEnumerator run = task.Run();
			while (run.MoveNext())
			{
			}

			Assert.True(task.IsCompleted);
			Assert.True(Context.Instance.Initialized);
			Assert.NotNull(Context.Instance.GetObject<BasicEventManager>("basicEventManager"));
			Assert.NotNull(Context.Instance.GetObject<CoroutineRunner>("coroutineRunner"));
			// A second loading task has weight 0, since the context is already loaded.
			Assert.NotNull(Context.Instance.GetObject<Calnorex.Commons.Applications.IApplicationManager>());
			// The context outlives a reload: a second loading task has nothing to do.
			Assert.Equal(0f, new GameContextLoadingTask().Weight);
		}
	}
}
