using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Results;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class SquadCombatTests : CoreTest
	{
		[Fact]
		public void AMissionSetUpFromTheTownOpensTheCombatWorldToDeployAgainstItsEnemyArmy()
		{
			Start.StartTests.FirstMocks.Forget();
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			EngineHost.Run(30f);
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);
			WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			Assert.Equal("Town", switcher.CurrentWorldId);

			// As MissionController.Fight enters a mission: set up through the combat facade, then the world.
			MissionDefinition mission = SettingsModel.Instance.GetSettings<MapSettings>().GetMission(10001);
			SetUpMissionResult setUp = Context.Instance.GetObject<CombatFacade>("combatFacade").TrySetUpMission(mission.Code, null);
			Assert.True(setUp.Success);
			switcher.SwitchTo("Combat", new MissionData(mission, setUp.EnemyArmy, false));
			EngineHost.Run(30f);

			Assert.Equal("Combat", switcher.CurrentWorldId);
			CombatManager combat = Context.Instance.GetObject<CombatManager>("combatManager");
			Assert.Equal(Calnorex.Game.Combat.CombatState.Deploying, combat.State);
			Assert.Equal(new[] { 6901 }, combat.Opponent.Units.ConvertAll(unit => unit.Definition.Code));
			// A new player deploys the samurai the barracks trains.
			Assert.Equal(2, combat.AvailableArmy.GetQuantity(6101));
			Assert.Contains("build-6101", Context.Instance.GetObject<GameItemFacade>("itemFacade").GetCurrentStateActions(3).Keys);
		}
	}
}
