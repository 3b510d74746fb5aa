using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Daemons.Backend;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Services.Commands;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Counters;
using Calnorex.Commons.Utils.Json;
using Xunit;

namespace AssemblyCSharp.Tests.Backend
{
	public class BrokerTests : OfflineServerTest
	{
		private const string Definitions = @"<context>
  <object id='coroutineRunner' class='CoroutineRunner'/>
  <object id='applicationManager' class='ApplicationManager'/>
  <object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>
  <object id='messageBuffer' class='Calnorex.Commons.Backend.Messages.Buffers.MessageBuffer'/>
  <object id='messageQueue' class='Calnorex.Commons.Backend.Messages.MessageQueue'/>
  <object id='messageBroker' class='AssemblyCSharp.Tests.Backend.OfflineServerTest+Broker'/>
  <object id='commandService' class='Calnorex.Commons.Services.Commands.CommandService'/>
  <object id='counterDao' class='Calnorex.Game.Daos.Counters.GameCacheCounterDao'/>
  <object id='counterService' class='Calnorex.Game.Services.Counters.GameCounterService'/>
  <object id='counterFacade' class='Calnorex.Commons.Facades.Counters.CounterFacade'/>
  <object class='Calnorex.Commons.Backend.Commands.Impl.CounterCommand' singleton='false'/>
  <object class='Calnorex.Commons.Backend.Commands.Impl.GetSwitchesCommand' singleton='false'/>
</context>";

		private const int Builders = 5050;
		private const string AddCounter = "com.calnorex.game.flex.command.counter.AddCounterRemoteCommand";
		private const string SetCounter = "com.calnorex.game.flex.command.counter.SetCounterRemoteCommand";

		private readonly Broker broker;
		private readonly CounterFacade counters;
		private readonly ICommandService commands;

		public BrokerTests()
		{
			SettingsModel.Instance = new SettingsModel();
			SettingsModel.Instance.AddSettings(new CounterSettings(new Dictionary<int, CounterDefinition>
			{
				{ Builders, new CounterDefinition(Builders, "totalConstructors", 1, null, null) }
			}));
			Context context = Load(Definitions);
			broker = context.GetObject<Broker>("messageBroker");
			counters = context.GetObject<CounterFacade>("counterFacade");
			commands = context.GetObject<ICommandService>("commandService");
		}

		/// <summary>
		/// An online command goes out before the broker runs, as Init does at start, and its answer
		/// reaches its callback. A deferred command changes the player's data at once; its message
		/// waits until the broker runs and is enabled, and then reaches the server with the others,
		/// in the order they ran; what waited for the broker to be idle runs after.
		/// </summary>
		[Fact]
		public void DeferredCommandsRunAtOnceAndReachTheServerInOrderOnceTheBrokerIsEnabled()
		{
			Server server = Install();
			OperationResult switches = null;
			commands.GetSwitches(result => switches = result);
			Frames(3);
			Assert.True(switches.Success);

			bool idle = false;
			Assert.True(counters.IncrementCounter(Builders).Success);
			Assert.True(counters.SetCounter(Builders, 5).Success);
			Assert.True(counters.DecrementCounter(Builders).Success);
			Assert.Equal(4, counters.GetValue(Builders));
			broker.ExecuteWhenIdle(() => idle = true);
			broker.Start();
			Frames(3);
			Assert.Single(server.Received);
			Assert.Equal(3, broker.MessagesCount);

			broker.Enabled = true;
			Frames(3);
			List<JSONObject> sent = server.Received.GetRange(1, 3);
			Assert.Equal(new[] { AddCounter, SetCounter, AddCounter }, sent.ConvertAll(message => message.GetString("class")));
			Assert.Equal(new long[] { 1, 5, -1 }, sent.ConvertAll(message => message.GetObject("body").GetLong("value")));
			Assert.Equal(0, broker.MessagesCount);
			Assert.True(idle);
		}

		/// <summary>
		/// Without a server an online command fails to its caller's error path at once, and a
		/// deferred one waits for the player's retry.
		/// </summary>
		[Fact]
		public void WithNoServerAnOnlineCommandFailsToItsCallerAndADeferredOneWaitsForARetry()
		{
			broker.Start();
			broker.Enabled = true;
			OperationResult switches = null;
			commands.GetSwitches(result => switches = result);
			Frames(3);
			Assert.False(switches.Success);
			Assert.Equal(MessageBroker.ConnectionErrorCode, switches.ErrorCode);

			counters.IncrementCounter(Builders);
			Frames(3);
			Assert.NotNull(broker.Retry);
			Assert.Equal(1, broker.MessagesCount);

			Server server = Install();
			broker.Retry();
			Frames(3);
			Assert.Single(server.Received);
			Assert.Equal(0, broker.MessagesCount);
		}

		/// <summary>
		/// When the server refuses a deferred message, the ones before it are done, and the rest
		/// is dropped as the game reports the desynchronization.
		/// </summary>
		[Fact]
		public void ARefusedDeferredMessageDropsTheRestAndReportsTheDesynchronization()
		{
			Server server = Install();
			server.Refused = SetCounter;
			counters.IncrementCounter(Builders);
			counters.SetCounter(Builders, 5);
			counters.IncrementCounter(Builders);

			broker.Start();
			broker.Enabled = true;
			Frames(3);
			Assert.Equal(3, server.Received.Count);
			Assert.Equal("ce1", broker.Desynchronized);
			Assert.Equal(0, broker.MessagesCount);
		}
	}
}
