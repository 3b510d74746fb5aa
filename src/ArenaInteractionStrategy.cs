/*
 * Asks the arena facade to enter; a returned popup holds off the context-menu close until that
 * popup closes, otherwise the controller enters and the menu closes at once.
 */
using System;
using Calnorex.Game.Facades.Arena;
using Calnorex.Commons.Injection;

public class ArenaInteractionStrategy : TownInteractionStrategy
{
	public ArenaInteractionStrategy() {}
	public override bool RequiresContext {
		get { return true; }
	}

	private ArenaFacade ArenaFacade { get; set; }

	override protected void ShowContextMenu() {
		Popup popup = ArenaFacade.Enter();
		if (popup != null) {
			popup.OnClosedEvent.AddHandler(HandleOnClosed);
		} else {
			Controller.Enter();
			OnContextMenuClosed();
		}
	}

	private void HandleOnClosed(object sender, EventArgs e) {
		OnContextMenuClosed();
	}
}
