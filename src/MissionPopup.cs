using System;

/// <summary>
/// Popup básico generico para ser base de todos Popup com informações e cartões de missao
/// </summary>
public class MissionPopup : GamePopup
{
	public Action<ICard> OnApply;
	public Action OnClose;
	
	/// <summary>
	/// Empty by default; subclasses override to fill the popup from the card.
	/// </summary>
	public virtual void SetData(ICard card)
	{
		
	}
}
