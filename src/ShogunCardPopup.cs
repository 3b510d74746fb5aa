/*
 * Shogun card popup that hands its OnInfo action to each ShogunCardView it creates. It also hides
 * cached portraits after closing.
 */
using System;

public class ShogunCardPopup : CardsPopup
{
	public Action OnInfo;

	public ShogunCardPopup()
	{
		Is3D = true;
		BlockScreen = true;
		BlockScreenTask = "DojoScreenBlocker";
		CloseOnBackgroundClick = false;
	}

	protected override void AfterClose()
	{
		base.AfterClose();
		PortraitsManager.Instance.HideCachedPortraits();
	}

	protected override CardView CreateCardView(ICard model)
	{
		var card = base.CreateCardView(model);

		// The delegate is copied when the card is built, so OnInfo must be set before BeforeShow
		// creates the cards.
		if (card is ShogunCardView)
			((ShogunCardView)card).OnInfo = OnInfo;

		return card;
	}
}
