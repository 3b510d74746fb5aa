using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Results;

/// <summary>
/// The combat of a mission: set up through the combat facade, then fought in the world the
/// mission's controller enters.
/// </summary>
public partial class MissionController
{
	protected CombatFacade CombatFacade
	{
		get { return Context.Instance.GetObject<CombatFacade>("combatFacade"); }
	}

	partial void SetUpCombat()
	{
		SetUpMissionResult result = CombatFacade.TrySetUpMission(mission.Code, null);
		if (result.Success)
		{
			EnterMission(new MissionData(mission, result.EnemyArmy, Owned));
		}
	}
}
