/*
 * Shows a blocking 2D popup with background-click closing and the close button turned off. Init
 * only refreshes its localized text, because SetData does nothing.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;

public class PrivacyPolicyPopup : GamePopup
{
    public PrivacyPolicyPopup()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;        
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = false;
    }

    protected override void Init()
    {
        base.Init();               

        SetData();

        RefreshLocalization();
    }    

    private void SetData()
    {     
    }    
}
