/*
 * Fills an info popup with account and build details. Init first looks up the switch service and
 * the popup manager from the shared Context. SetData then stores each value under a replace key,
 * and RefreshLocalization runs after it so the refresh finds those values. SwitchesToString
 * condenses four switches into one short code, and OnFile replaces this popup with the privacy
 * policy popup.
 */
using UnityEngine;
using Calnorex.Commons.Backend.Messages.Buffers;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Models.Users;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Services.Users;
using Calnorex.Game.Locale;

public class AboutPopup : GamePopup
{
    protected SwitchService SwitchService;

    public AboutPopup()
    {
        this.LayerType = PopupLayerType.UI_2D;
        this.BlockScreen = true;
        this.CloseButtonEnabled = false;
    }

    private PopupManager PopupManager
    {
        get;
        set;
    }

    protected override void Init()
    {
        base.Init();

        // Assigned here so that SwitchToString and OnFile have their services before any button
        // can trigger them.
        this.SwitchService = Context.Instance.GetObject<SwitchService>("switchService");
        this.PopupManager = Context.Instance.GetObject<PopupManager>("popupManager");

        this.SetData();
        this.RefreshLocalization();
    }

    private void SetData()
    {
        ISocialService socialService = Context.Instance.GetObject<SocialService>("socialService");
        IUserService userService = Context.Instance.GetObject<UserService>("userService");
        IMessageBuffer messageBuffer = Context.Instance.GetObject<IMessageBuffer>("messageBuffer");
        User user = userService.GetUser();
        Credentials credential = socialService.GetCredentials();
        // With no credentials, both the social id and the network name fall back to empty strings.
        string vgnId = credential == null ? string.Empty : credential.SocialId;
        string language = Context.Instance.GetObject<GameI18n>("i18n").Language;
        string network = credential == null ? string.Empty : credential.Network.Name;

        string userIdString;
        string vgnIdString;
        // GetUser must return a user, because its Id and VgnId are read directly.
        long userId = user.Id;
        userIdString = userId.ToString();
        vgnIdString = user.VgnId.ToString();

        this.SetReplaceValue("socialNetwork", network);
        this.SetReplaceValue("socialId", vgnId);
        this.SetReplaceValue("vgnId", vgnIdString);
        this.SetReplaceValue("userId", userIdString);
        this.SetReplaceValue("language", language);
        this.SetReplaceValue("bufferCount", messageBuffer.Count);
        this.SetReplaceValue("dpi", Screen.dpi);
        this.SetReplaceValue("version", ProfileSettings.FullVersion);
        this.SetReplaceValue("db", ProfileSettings.DatabaseVersion);
        // The switches key gets an empty string here, not the code that SwitchesToString builds.
        this.SetReplaceValue("switches", string.Empty);
    }

    public string SwitchesToString()
    {
        string sws = string.Empty;
        // Example: with skip server on and the other three switches off, the result is "sw
        // ssT:stF:fu2F:fu3F".
        sws = string.Format("sw {0}:{1}:{2}:{3}", this.SwitchToString("test.skipServer", "ss"), this.SwitchToString("game.skipTutorials", "st"), this.SwitchToString("game.forceUnitsLevel2", "fu2"), this.SwitchToString("test.forceUnitsLevel3", "fu3"));

        return sws;
    }

    public string SwitchToString(string switchName, string switchAlias)
    {
        // bool.ToString gives "True" or "False", so its first character, upper-cased, adds T or F
        // after the alias. For example, alias ss with the switch on gives "ssT".
        return string.Format("{0}{1}", switchAlias, this.SwitchService.IsEnabled(switchName).ToString().Substring(0, 1).ToUpper());
    }

    public void OnFile()
    {
        // The privacy popup is shown with OnTop before this popup closes, so it is already up when
        // the about popup goes away.
        Popup popup = this.PopupManager.Create<Popup>("PrivacyPolicyPopup");
        this.PopupManager.Show(popup, PopupShowOption.OnTop);
        this.Close();
    }
}
