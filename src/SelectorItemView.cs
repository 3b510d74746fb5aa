using Calnorex.Commons.UI.Parts;

/// <summary>
/// The item chosen in a selector, shown at large with its costs and the button that applies it.
/// </summary>
public class SelectorItemView : Actor
{
    public override bool RequiresContext
    {
        get { return false; }
    }

    public ICardStockable Model { get; private set; }

    public void SetModel(ICardStockable model)
    {
        Model = model;
        gameObject.SetActive(model != null);
        if (model == null)
        {
            return;
        }
        UIPartUtils.UpdateUIPartControllers(gameObject, model.Model);
        LocaleFiller filler = GetComponent<LocaleFiller>();
        if (filler != null)
        {
            filler.Refresh(model.GetLocReplaceObject());
        }
    }

    /// <summary>
    /// Applies the item shown in its selector.
    /// </summary>
    public void Apply()
    {
        SelectorPopup popup = GetComponentInParent<SelectorPopup>();
        if (popup != null && Model != null)
        {
            popup.Apply();
        }
    }
}
