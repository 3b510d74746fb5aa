/*
 * Settings screen that mirrors and edits the sound, music and notification preferences, shows the
 * language flag, and switches between anonymous and social-network login, with a separate
 * gaming-network login. Init reads the current network once to choose which login buttons and
 * replace values to show. Button handlers then either write preferences directly, open another
 * popup and close this one, or start an authentication coroutine. Authentication disables every
 * button and sets a flag that blocks Escape, runs a parental gate for non-anonymous networks, and
 * shows a loading indicator while the facade works. It ends by closing the popup or offering a
 * retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Native;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Values;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Facades.Authentication;
using Calnorex.Game.Facades.Gaming;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Parental;
using Calnorex.Game.Facades.Socials;

public class SettingsPopup: GamePopup
{
    private UIToggle soundToggle;
    private UIToggle musicToggle;
    private UIToggle notificationToggle;
    private FlagTrigger loadingTrigger;
    /// <summary>
    /// Set by the first Authenticate call; while it is true, OnEscapePressed ignores Escape.
    /// </summary>
    private bool authenticating;
	
	public SettingsPopup()
    {
        this.LayerType      = PopupLayerType.UI_2D;
        this.BlockScreen    = true;
        this.CloseOnBackgroundClick = false;
		// The popup can only be left through its buttons or Escape: it has no close button and a
		// background click does not close it.
		CloseButtonEnabled = false;
    }

    #region Dependency injection

    [Inject]
    private SoundManager SoundManager { get; set; }

    [Inject]
    private PopupManager PopupManager { get; set; }

    [Inject]
    private GameAuthenticationFacade AuthenticationFacade { get; set; }

    [Inject]
    private CounterFacade CounterFacade { get; set; }

    [Inject]
    private GameSocialFacade SocialFacade { get; set; }

    [Inject]
    private GameGamingFacade GamingFacade { get; set; }

    [Inject]
    private Calnorex.Commons.Utils.Unity.ICoroutineRunner CoroutineRunner { get; set; }

    [Inject]
    private ParentalControlFacade ParentalControlFacade { get; set; }

    [Inject]
    private INativeAccess NativeAccess { get; set; }

    #endregion

    protected override void Init()
    {
        base.Init();

        // Replace values are set first so the RefreshLocalization call at the end of Init, made
        // through RefreshGamingNetwork, shows the current login label and social name.
        this.SetData();

        this.soundToggle        = UnityUtils.GetComponentByName<UIToggle>(gameObject, "btnSound");
        // A toggle that starts active means muted, which matches OnSound muting when the toggle
        // value is true.
        this.soundToggle.startsActive   = this.SoundManager.SoundsMuted;
        this.musicToggle        = UnityUtils.GetComponentByName<UIToggle>(gameObject, "btnMusic");
        this.musicToggle.startsActive   = this.SoundManager.MusicsMuted;
        this.notificationToggle = UnityUtils.GetComponentByName<UIToggle>(gameObject, "btnNotifications");
        this.notificationToggle.startsActive = UserPrefs.NotificationsEnabled;
        // The sprite name is built from the current language, e.g. language "en" gives
        // "flag_enSmall".
        UnityUtils.GetComponentByName<UISprite>(gameObject, "btnLanguage/flagIcon").spriteName = "flag_" + I18n.Language + "Small";

        var socialNetwork       = this.AuthenticationFacade.GetCurrentSocialNetwork();
        var isAnonymous         = socialNetwork == SocialNetwork.Anonymous;

        // Facebook login is offered only to an anonymous player who is not a fixed user and for
        // whom the facade reports Facebook enabled; a fixed user sees neither this button, the
        // disconnect button nor the social tip.
        UnityUtils.GetGameObjectByName(gameObject, "btnFacebook").SetActive(isAnonymous && this.AuthenticationFacade.IsNetworkEnabled(SocialNetwork.Facebook) && !AuthenticationFacade.IsFixedUser());
        UnityUtils.GetGameObjectByName(gameObject, "btnDisconnect").SetActive(!isAnonymous && !AuthenticationFacade.IsFixedUser());
        UnityUtils.GetGameObjectByName(gameObject, "SocialTip").SetActive(isAnonymous && !AuthenticationFacade.IsFixedUser());
        if (!isAnonymous)
        {
            // The icon name comes from the network name with its first letter lowered, e.g. a
            // network named "Facebook" gives "facebookIcon".
            UnityUtils.GetComponentByName<UISprite>(gameObject, "btnDisconnect/icon").spriteName  = socialNetwork.Name.Uncapitalize() + "Icon";
        }

		// Gaming
		RefreshGamingNetwork ();
    }

    private void SetData()
    {
        var socialNetwork       = this.AuthenticationFacade.GetCurrentSocialNetwork();
        // "Login" while anonymous, "Logout" once bound to a network.
        base.SetReplaceValue("facebook", socialNetwork == SocialNetwork.Anonymous ? "Login" : "Logout");

        var user                = this.SocialFacade.GetSocialUser();
        // A missing social user yields an empty name instead of null.
        base.SetReplaceValue("socialName", user == null ? string.Empty : user.Name);
    }

    public void OnSound()
    {
        // The preference is stored before the sound manager is changed; a true toggle value means
        // muted.
        UserPrefs.SoundMuted = this.soundToggle.value;
        if (this.soundToggle.value)
        {
            this.SoundManager.MuteSounds();
        }
        else
        {
            this.SoundManager.UnmuteSounds();
        }
    }

    public void OnMusic()
    {
        UserPrefs.MusicMuted = this.musicToggle.value;
        if (this.musicToggle.value)
        {
            this.SoundManager.MuteMusics();
        }
        else
        {
            this.SoundManager.UnmuteMusics();
        }
    }

    public void OnLanguage()
    {
        // Each of these handlers opens its target popup on top and then closes this one, so the
        // settings screen is not left underneath.
        LanguagesPopup p = this.PopupManager.Create<LanguagesPopup>("SelectLanguage");
        PopupManager.Show(p, PopupShowOption.OnTop);
        this.Close();
    }

    public void OnSupport()
    {
        ContactFormPopup p = this.PopupManager.Create<ContactFormPopup>("FormPopup");
        PopupManager.Show(p, PopupShowOption.OnTop);
        this.Close();
    }

    public void OnAbout()
    {
        Popup p = this.PopupManager.Create<Popup>("AboutPopup");
        PopupManager.Show(p, PopupShowOption.OnTop);
        this.Close();
    }

    public void OnNotifications()
    {
        UserPrefs.NotificationsEnabled = notificationToggle.value;
    }

    public override void OnEscapePressed()
    {
        if (!authenticating)
        {
            base.OnEscapePressed();
        }
    }

    public void OnFacebook()
    {
        // Facebook goes through the parental gate inside WaitAndAutheticate; the anonymous path
        // skips it.
        this.Authenticate(SocialNetwork.Facebook);
    }

    public void OnAnonymous()
    {
        // Asks for confirmation before switching to anonymous; the message depends on whether a
        // local anonymous user already exists.
        GenericConfirmationPopup popup = this.PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
        // FirstOrDefault gives 0 when no anonymous id is stored, which selects the new-game
        // message.
        var loggedInLocalUserId = SocialFacade.GetLocalUserIds(SocialNetwork.Anonymous).FirstOrDefault();
        if (loggedInLocalUserId != 0)
        {
            var mapFacade = Context.Instance.GetObject<MapFacade>();
            // That user's owned-territory count fills the "Territories" placeholder of the
            // continue-game message.
            var territories = mapFacade.GetOwnedTerritoriesCount(loggedInLocalUserId);
            popup.SetReplaceObj(new Dictionary<string, object>
            {
                { "Territories", territories }
            });
            popup.SetMessageId("LogoutConfirmationContinueGame");
        }
        else
        {
            popup.SetMessageId("LogoutConfirmationNewGame");
        }
        // Confirming starts anonymous authentication; cancelling closes the settings popup.
        popup.SetData(ConfirmationLayout.TwoButtons, () => Authenticate(SocialNetwork.Anonymous), Close);
        this.PopupManager.Show(popup, PopupShowOption.OnTop);
    }

    private void Authenticate(SocialNetwork network)
    {
        // Every UIButton under the popup, inactive ones included, is disabled so nothing else can
        // be pressed while the coroutine runs; the flag also blocks Escape.
        authenticating = true;
        foreach (var button in gameObject.GetComponentsInChildren<UIButton>(true))
        {
            button.isEnabled = false;
        }
        // Runs on the injected coroutine runner, not on this component.
        CoroutineRunner.Execute(this.WaitAndAutheticate(network));
    }

    private void ShowLoading()
    {
        // An earlier trigger that is still set here is raised before being replaced, so this popup
        // keeps at most one unraised trigger.
        if (loadingTrigger != null)
        {
            loadingTrigger.Flag = true;
        }
        loadingTrigger = new FlagTrigger();
        // The popup transform and the new trigger are handed to the "ShowLoading" task;
        // HideLoading raises that same trigger.
        TaskConfiguredManager.Execute("ShowLoading", new Tuple<Transform, FlagTrigger>(gameObject.transform, loadingTrigger));
    }

    private void HideLoading()
    {
        if (loadingTrigger != null)
        {
            loadingTrigger.Flag = true;
            loadingTrigger = null;
        }
    }

    public IEnumerator WaitAndAutheticate(SocialNetwork network)
    {
        // Stays null for the anonymous network, which skips the parental gate and goes straight to
        // authentication.
        AsyncResult<bool> result = null;
        if (network != SocialNetwork.Anonymous)
        {
            result = ParentalControlFacade.ShowParentalGate();
            while (!result.IsDone)
            {
                yield return null;
            }
        }
        // && binds tighter than ||: proceed when no gate ran, or when the gate finished
        // successfully with a true answer; a failed or refused gate just closes the popup.
        if (result == null || result.Success && result.Data)
        {
            ShowLoading();
            result = AuthenticationFacade.Authenticate(network);
            while (!result.IsDone)
            {
                yield return null;
            }
            // Hidden before the result is inspected, so the indicator is gone on both success and
            // failure.
            HideLoading();
            // An error with code "canc" is not reported and falls through to Close, like a
            // success.
            if (result.HasError && result.ErrorCode != "canc")
            {
                log.ErrorFormat("Authentication failed with error {0} : {1}", result.ErrorCode, result.ErrorMessage);
                var popup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
                // The message depends on whether the device has internet at that moment: none
                // gives "NoConnection", otherwise "NoServer".
                popup.SetMessageId(!HttpUtil.HasInternet() ? "NoConnection" : "NoServer");
                // The button retries with the same network, which disables the buttons again and
                // restarts the coroutine; the other action closes the settings popup.
                popup.SetData(ConfirmationLayout.OneButton, () => Authenticate(network), Close);
                PopupManager.Show(popup, PopupShowOption.Over);
            }
            else
            {
                Close();
            }
        }
        else
        {
            Close();
        }
    }

    public void OnLike()
    {
        // The Facebook page opens only after the parental gate reports success with a true answer;
        // any other outcome does nothing.
        CoroutineRunner.ExecuteAsync(
            ParentalControlFacade.ShowParentalGate(),
            (result) =>
            {
                if (result.Success && result.Data)
                {
                    NativeAccess.OpenUrl(ProfileSettings.FacebookAppUrl, ProfileSettings.FacebookFanPageUrl);
                }
            }
        );
    }

	public void OnGamingNetwork() 
	{
		// Logging out refreshes at once; logging in disables the button component until Connect
		// finishes.
		if (GamingFacade.IsLoggedIn()) {
			GamingFacade.Logout ();
			RefreshGamingNetwork ();
		} else {
			UIButton button = UnityUtils.GetGameObjectByName (gameObject, "btnGamingNetwork").GetComponent<UIButton> ();
			button.enabled = false;
			var asyncResult = GamingFacade.Connect (true);
			this.CoroutineRunner.ExecuteAsync<bool> (asyncResult, (r) => {
				// Unity's == reports destroyed objects as null, so the callback does nothing if
				// the popup was destroyed while connecting.
				if (this == null)
					return;
				button.enabled = true;
				this.RefreshGamingNetwork ();
			});
		}
	}

	private void RefreshGamingNetwork() {
		GameObject gamingNetworkButton = UnityUtils.GetGameObjectByName (gameObject, "btnGamingNetwork");
		// The button is shown only when the facade allows the matching action: logout while logged
		// in, login otherwise.
		if (GamingFacade.IsLoggedIn ()) {
			gamingNetworkButton.SetActive (GamingFacade.IsLogoutEnabled ());
			SetReplaceValue ("gamingAction", "Logout");
		} else {
			gamingNetworkButton.SetActive (GamingFacade.IsLoginEnabled ());
			SetReplaceValue ("gamingAction", "Login");
		}
		// Reapplies localization so the new "gamingAction" value, and replace values set earlier,
		// appear in the labels.
		RefreshLocalization ();
	}
}
