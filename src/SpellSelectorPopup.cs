/// <summary>
/// Spell selector popup that turns its close button on when constructed.
/// </summary>
public class SpellSelectorPopup : SelectorPopup
{
    public SpellSelectorPopup() : base()
    {
        CloseButtonEnabled = true;
    }
}
