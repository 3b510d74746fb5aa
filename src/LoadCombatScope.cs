/*
 * Scene bootstrap for combat. On Init it marks the game state as combat, loads the Combat
 * injection scope with the terrain container registered as a named reference, then removes itself.
 */
#region using

using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Services.Switches;

#endregion

public class LoadCombatScope : Actor
{
    public Transform terrainContainer;

    private ISwitchService SwitchService { get; set; }

    private WorldSwitcher WorldSwitcher { get; set; }

    protected override void Init()
    {
        var gameState = Context.Instance.GetObject<GameState>("gameState");
        gameState.Current = GameMode.Combat;
        Context.Instance.LoadScope("Combat", new Reference("terrainContainer", terrainContainer));
        Remove();
    }
}
