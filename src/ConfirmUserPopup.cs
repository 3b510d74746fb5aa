using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// Asks the player whether the social user that just signed in is them, and reports the answer
/// through Result.
/// </summary>
public class ConfirmUserPopup : GamePopup
{
    /// <summary>
    /// Must be set before the popup closes; every close path writes to it.
    /// </summary>
    public AsyncResult<bool> Result;
    public SocialUser SocialUser;

    public ConfirmUserPopup()
    {
        this.LayerType = PopupLayerType.UI_2D;
        this.BlockScreen = true;
        this.CloseOnBackgroundClick = false;
        this.CloseButtonEnabled = false;
    }

    protected override void Init()
    {
        base.Init();

        this.SetReplaceValue("socialName", this.SocialUser.Name);
        this.SetReplaceValue("socialNetwork", this.SocialUser.Network.Name);
        if (!string.IsNullOrEmpty(this.SocialUser.PictureUrl))
        {
            UnityUtils.GetComponentByName<ExternalPictureLoader>(this.gameObject, "picture").SetURL(this.SocialUser.PictureUrl);
        }
        this.RefreshLocalization();
    }

    public void OnConfirm()
    {
        this.Result.FillData(true);
        this.Close();
    }

    public void OnCancel()
    {
        this.Result.FillData(false);
        this.Close();
    }

    /// <summary>
    /// Closing without an answer completes Result with an error, so the sign-in never hangs.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (!this.Result.IsDone)
        {
            this.Result.SetError("canc", "User confirmation cancelled");
        }
    }
}
