/*
 * Extends the world-switch parameter with a combat result, a double-reward flag, and an optional
 * mission code and id. All of these are set only in the constructor, because every setter is
 * private.
 */
using UnityEngine;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Worlds;

public class CombatSwitchParam : WorldSwitchParam
{

	public CombatSwitchParam (int targetCode,
	                          CombatResult combatResult,
	                          bool doubleReward,
	                          int? missionCode,
	                          int? missionId
	                          ) : base (targetCode) {
		CombatResult = combatResult;
		DoubleReward = doubleReward;
		MissionCode = missionCode;
		MissionId = missionId;
	}


	public CombatResult CombatResult {
		get; private set;
	}

	public bool DoubleReward {
		get; private set;
	}

	public int? MissionCode {
		get; private set;
	}

	public int? MissionId {
		get; private set;
	}
}
