using System;
using Calnorex.Commons.UI.Parts;

/// <summary>
/// The icon of an item in a selector (a unit, a spell, an opponent's unit): its parts show the
/// item's card, and a tap on it is handed on with the card.
/// </summary>
public class CharacterSelectorIcon : Actor
{
    public Action<ICardStockable> OnClicked;

    public override bool RequiresContext
    {
        get { return false; }
    }

    public ICardStockable Model { get; private set; }

    public void SetModel(ICardStockable model)
    {
        Model = model;
        UIPartUtils.UpdateUIPartControllers(gameObject, model.Model);
        LocaleFiller filler = GetComponent<LocaleFiller>();
        if (filler != null)
        {
            filler.Refresh(model.GetLocReplaceObject());
        }
    }

    private void OnClick()
    {
        if (OnClicked != null && Model != null)
        {
            OnClicked(Model);
        }
    }
}
