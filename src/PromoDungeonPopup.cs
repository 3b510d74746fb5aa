/*
 * Shows a blocking 2D promotion popup with background-click closing and the close button turned
 * off. OnPress closes it.
 */
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;

public class PromoDungeonPopup : GamePopup
{
    public PromoDungeonPopup()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = false;
    }

    protected override void Init()
    {
        base.Init();
    }
    public void OnPress()
    {
        this.Close();
    }   
}
