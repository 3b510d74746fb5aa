using Calnorex.Commons.Facades.LocalEvents;
using Calnorex.Commons.Injection;
using Calnorex.Game.Models.Mining;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Miners;

/// <summary>
/// Static legal text that can only be closed by its own buttons, because background clicks and the
/// close button are disabled.
/// </summary>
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
