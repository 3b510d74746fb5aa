/*
 * One test sends a current-ranking request through the game's command pipeline, with the offline
 * server of OfflineServerTest standing in for the backend. Install provides that server, whose
 * Received list holds each message sent. The context then builds the message buffer, queue,
 * broker, command service and ranking facade; GetRankingCommand is defined as non-singleton, so
 * each request gets its own command. Three frames let the request go out and its answer come back.
 */
using AssemblyCSharp.Tests.Backend;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Facades.Rankings;
using Calnorex.Game.Models.Rankings;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class ArenaServerTests : OfflineServerTest
	{
		private const string Definitions = @"<context>
  <object id='coroutineRunner' class='CoroutineRunner'/>
  <object id='applicationManager' class='ApplicationManager'/>
  <object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>
  <object id='messageBuffer' class='Calnorex.Commons.Backend.Messages.Buffers.MessageBuffer'/>
  <object id='messageQueue' class='Calnorex.Commons.Backend.Messages.MessageQueue'/>
  <object id='messageBroker' class='AssemblyCSharp.Tests.Backend.OfflineServerTest+Broker'/>
  <object id='commandService' class='Calnorex.Game.Services.Commands.GameCommandService'/>
  <object id='rankingFacade' class='Calnorex.Game.Facades.Rankings.RankingFacade'/>
  <object class='Calnorex.Game.Backend.Commands.Impl.GetRankingCommand' singleton='false'/>
</context>";

		/// <summary>
		/// The arena's rankings popup asks for the current ranking: the offline server answers it
		/// from the starting world, and the player is found in it.
		/// </summary>
		[Fact]
		public void TheArenaRankingIsTheOneTheServerAnswers()
		{
			Server server = Install();
			Context context = Load(Definitions);

			AsyncResult<Ranking> ranking = context.GetObject<RankingFacade>("rankingFacade").GetCurrentRanking();
			Frames(3);

			Assert.True(ranking.Success);
			Assert.Equal(1, ranking.Data.Id);
			Assert.Equal(new[] { "Ronin", "Player" }, new[] { ranking.Data.TopUsers[0].Nickname, ranking.Data.TopUsers[1].Nickname });
			// The player is listed second after Ronin, so its position is 2.
			Assert.Equal(2, ranking.Data.User.Position);
			JSONObject sent = Assert.Single(server.Received);
			// Exactly one message went out, naming the multiplayer ranking remote command; asking
			// for the current ranking puts no tournamentId in its body.
			Assert.Equal("com.calnorex.game.flex.command.multiplayer.GetMultiplayerRankingRemoteCommand", sent.GetString("class"));
			Assert.False(sent.GetObject("body").ContainsKey("tournamentId"));
		}
	}
}
