/// <summary>
/// Abstract interaction strategy that exposes a settable delegate taking the strategy itself, and
/// an item controller that subclasses read through its protected getter.
/// </summary>
public abstract class LinkedItemInteractionStrategy : TownCharacterInteractionStrategy
{
    #region Delegation

    public delegate void InteractDelegation(LinkedItemInteractionStrategy strategy);

    public LinkedItemInteractionStrategy.InteractDelegation InteractDelegate { get; set; }

    #endregion

    protected LinkedItemInteractionStrategy()
	{
	}

    #region Hero

    public ItemController<Calnorex.Game.Facades.Items.GameItemFacade> Controller { protected get; set; }

    #endregion
}
