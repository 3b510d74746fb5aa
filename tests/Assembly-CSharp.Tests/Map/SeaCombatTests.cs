using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Results;
using Calnorex.Game.Settings.Maps;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AssemblyCSharp.Tests.Map
{
	public class SeaCombatTests : CoreTest
	{
		[Fact]
		public void TheShipMissionIsFoughtAtSeaAndWonWhenTheEnemyShipSinks()
		{
			Start.StartTests.FirstMocks.Forget();
			EngineHost.SceneBuilder = Player.Scenes.Build;
			SceneManager.LoadScene("MainLoading");
			EngineHost.Run(30f);
			EngineHost.Tap(GameObject.Find("UI Root/MainMenu/btnPlay"));
			EngineHost.Run(30f);

			var mission = SettingsModel.Instance.GetSettings<MapSettings>().GetMission(MapTest.ShipMission);
			SetUpMissionResult setUp = Context.Instance.GetObject<CombatFacade>("combatFacade").TrySetUpMission(mission.Code, null);
			Assert.True(setUp.Success);
			Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").SwitchTo("SeaCombat", new MissionData(mission, setUp.EnemyArmy, false));
			EngineHost.Run(5f);

			SeaCombatManager manager = Context.Instance.GetObject<SeaCombatManager>("seaCombatManager");
			manager.opponentShip.ApplyDamage(manager.opponentShip.Hp);
			EngineHost.Run(1f);

			Assert.Equal("Own", Context.Instance.GetObject<MapFacade>("mapFacade").GetMissionState(MapTest.ShipMission));
		}
	}
}
