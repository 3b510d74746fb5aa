/*
 * Switches the game state to sea combat, loads the SeaCombat scope with the background transform
 * passed as a named reference, then removes this actor.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Game;
using UnityEngine;

public class LoadSeaCombatScope : Actor {
	public Transform background;

    protected override void Init() {
        Reference[] references = new Reference[] {
			new Reference("background", background)
		};

        GameState gameState = Context.Instance.GetObject<GameState>("gameState");
        gameState.Current = GameMode.SeaCombat;

        Context.Instance.LoadScope("SeaCombat", references);
        Remove();
    }
}
