/*
 * Screen-blocking popup with no close button that refreshes its localized text on init and
 * notifies an optional listener once closed.
 */
using System;

public class CategoriesPopup : GamePopup
{
	public Action OnDoneClosing;

	public CategoriesPopup()
		: base()
	{
		BlockScreen = true;
		CloseButtonEnabled = false;
	}

	protected override void Init()
	{
		base.Init();

		RefreshLocalization();
	}

	protected override void AfterClose()
	{
		// The listener runs before the base close handling.
		if (OnDoneClosing != null)
		{
			OnDoneClosing();
		}

		base.AfterClose();
	}
}
