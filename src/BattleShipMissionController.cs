/*
 * Enters a battle mission by sending it to the "Combat" screen of the current world's map manager.
 */
using System;
using Calnorex.Commons.Injection;

/// <summary>
/// Controlador de missão de batalha.
/// </summary>

public class BattleShipMissionController : ShipMissionController
{
    protected override void EnterMission(MissionData missionData)
    {
        TerritoriesMapWorld world = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").CurrentWorld as TerritoriesMapWorld;

        // The as cast gives null for any world that is not a map, so entry stops with an
        // exception.
        if (world == null)
        {
            throw new ArgumentException("The current world is not a map!");
        }

        world.MapManager.GotoMission("Combat", missionData);
    }
}
