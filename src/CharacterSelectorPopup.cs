using Calnorex.Game.UI.Parts;

/// <summary>
/// The selector of units ("CharSelector"): the barracks' units to train, the army in the war
/// temple, the units to deploy in a combat.
/// </summary>
public class CharacterSelectorPopup : SelectorPopup
{
    public CharacterSelectorPopup()
    {
        CloseButtonEnabled = true;
    }

    /// <summary>
    /// The category icon of the unit shown, for the tutorials to point at; null when it has none.
    /// </summary>
    public IScreenTargetable GetCurrentCardCategoryFocus()
    {
        UICardCategoryPartController category = ItemView != null ? ItemView.GetComponentInChildren<UICardCategoryPartController>(true) : null;
        if (category == null || category.icon == null)
        {
            return null;
        }
        return new TransformTargetable(category.icon.transform, CameraControllerProxy.Instance.GetNGUI2DCamera());
    }
}
