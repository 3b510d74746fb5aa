/*
 * Runs the main menu screen. It slides its anchors in and out with tweens, fires a one-shot Play
 * callback, and handles the sound, music, language, quit and social login or logout buttons. Texts
 * come from a LocaleFiller on the same object, fed from one shared replacement dictionary that
 * holds tip, version and socialName. Login runs as a coroutine that may first pass a parental
 * gate, then shows a loading task while authentication runs and reports failures in a retry popup.
 * Show must run before the sound buttons are pressed, because it caches the toggles they read.
 */
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using System.Collections.Generic;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Facades.Authentication;
using Calnorex.Commons.Facades.Socials;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Utils.Web;
using System;
using System.Linq;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Authentication;
using Calnorex.Game.Facades.Socials;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Applications;
using Calnorex.Game.Facades.Fortress;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Facades.Parental;

public class MainMenuController : Actor
{
    const float TWEEN_DURATION = 0.6f;
    const float HIDE_DISTANCE = 21000f;

    /// <summary>
    /// Trigger passed to the running ShowLoading task, or null when none is shown. This class
    /// signals that task by setting Flag true, in ShowLoading before replacing the trigger and in
    /// HideLoading.
    /// </summary>
    private FlagTrigger loadingTrigger;
    /// <summary>
    /// Cached by RefreshSoundButtons; a true value means muted, and the press handlers read it.
    /// </summary>
    private UIToggle soundToggle;
    private UIToggle musicToggle;
	
	// Debug
	public GameObject clearBundlesBtn;
	public UILabel OccupiedSpaceTxt;

    Calnorex.Game.Locale.GameI18n i18n;

    #region Services
    private GameAuthenticationFacade AuthenticationFacade { get; set; }
    private GameSocialFacade SocialFacade { get; set; }
    private PopupManager PopupManager { get; set; }
    private SoundManager SoundManager { get; set; }
    private ApplicationManager ApplicationManager { get; set; }
    private TaskConfiguredManager TaskConfiguredManager { get; set; }
    private KeyController KeyController { get; set; }
    private I18n I18n { get; set; }
    private ParentalControlFacade ParentalControlFacade { get; set;}
    #endregion

    #region Components
    public GameObject leftAnchor;
    public GameObject bottomAnchor;
    public GameObject rightAnchor;
    public GameObject loadingBar;
    #endregion

    public Action OnPlay;

    private bool authenticating;
    /// <summary>
    /// Starts true, so the first Show plays the tweens. Show and Hide flip it only on an actual
    /// change, so repeated calls do nothing.
    /// </summary>
    private bool hidden = true;

    /// <summary>
    /// Placeholder values for the LocaleFiller. Entries persist, and every refresh sends the whole
    /// set.
    /// </summary>
    Dictionary<string, object> localizationDict = new Dictionary<string, object>();

    protected override void Init()
    {
        base.Init();
		
		// Escape always leads to the quit confirmation; Removing unregisters this handler.
		KeyController.OnEscapePressed.AddHandler( EscapePressed );

        // Unity's integer Random.Range excludes its upper bound, so the tip value is a number from
        // 1 to 29.
        AddLocalizationKey("tip", UnityEngine.Random.Range(1,30).ToString());
        AddLocalizationKey("version", ProfileSettings.FullVersion);

        // Both keys are stored without refreshing, so this single refresh applies them together.
        RefreshLocalization();

        // The bundle debug view is shown only for the Sandbox and Test profiles.
        bool show = false;
        if (ProfileSettings.CurrentProfile == Profile.Sandbox || ProfileSettings.CurrentProfile == Profile.Test)
        {
            show = true;
        }

        ShowBundleDebugView(show);
    }

	/// <summary>
	/// Shows or hides the clear-bundles button; the occupied-space text is refreshed only when
	/// showing.
	/// </summary>
	private void ShowBundleDebugView( bool show)
    {
        if (show)
        {
			RefreshBundleSpaceTxt();
        }
		
        clearBundlesBtn.SetActive(show);
    }
	
	/// <summary>
	/// The static CleanCache flag is set before the reload is requested, so it is already set when
	/// the reload starts.
	/// </summary>
	public void OnClearBundlesBtn()
    {  
		DownloadingController.CleanCache = true;
        Calnorex.Commons.Applications.IApplicationManager applicationManager = Context.Instance.GetObject<IApplicationManager>("applicationManager");
        applicationManager.ReloadApplication();
    }

    void RefreshBundleSpaceTxt()
    {
        // Bytes are divided by 1000 twice with long integer division, so 2,500,000 bytes shows as
        // "BundlesSpace 2MB".
        String txt = "BundlesSpace " + ((Caching.spaceOccupied / 1000L) / 1000L).ToString() + "MB";
        OccupiedSpaceTxt.text = txt;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        
        // A new GameI18n is built and initialised here only to look up the loading bar title.
        i18n = new Calnorex.Game.Locale.GameI18n();
        i18n.Init();

        UnityUtils.GetComponentByName<UILabel>(this.gameObject, "loadingBar/!title").text = i18n.GetText("Text.Misc.Loading", I18n.DEFAULT_LIMIT);
    }

    public bool IsVisible()
    {
        return !hidden;
    }
    /// <summary>
    /// Plays the four anchor tweens forward; HideTweens plays the same tweens in reverse.
    /// </summary>
    private void ShowTweens()
    {
        leftAnchor.GetComponent<UITweener>().PlayForward();
        rightAnchor.GetComponent<UITweener>().PlayForward();
        bottomAnchor.GetComponent<UITweener>().PlayForward();
        loadingBar.GetComponent<UITweener>().PlayForward();
    }

    private void HideTweens()
    {
        leftAnchor.GetComponent<UITweener>().PlayReverse();
        rightAnchor.GetComponent<UITweener>().PlayReverse();
        bottomAnchor.GetComponent<UITweener>().PlayReverse();
        loadingBar.GetComponent<UITweener>().PlayReverse();
    }

    /// <summary>
    /// Does nothing when already hidden.
    /// </summary>
    public void Hide()
    {
        if (!hidden)
        {
            HideTweens();
            hidden = !hidden;
        }
    }

    public void DisableHud()
    {
        Hide();
    }

    /// <summary>
    /// Only a change from hidden to shown plays the tweens and re-reads sound, language and social
    /// state, so those buttons reflect changes made while the menu was hidden.
    /// </summary>
    public void Show()
    {
        if (hidden)
        {
            ShowTweens();
            hidden = !hidden;

            RefreshSoundButtons();
            RefreshLanguageIcon();
            RefreshSocialNetworkIcon();
        }
    }

    public void EscapePressed(object sender, System.EventArgs evt)
    {
        ShowAbandonCombatPopup();
    }

    /// <summary>
    /// Confirming shuts the application down through ApplicationManager; the cancel callback does
    /// nothing.
    /// </summary>
    private void ShowAbandonCombatPopup()
    {
        GenericConfirmationPopup popup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
        popup.SetData(
            ConfirmationLayout.TwoButtons,
            OnConfirmAbandon,
            OnCancelAbandon);
        popup.SetMessageId("Quit");

        PopupManager.Show(popup);
    }

    private void OnConfirmAbandon()
    {
        ApplicationManager.ShutdownApplication();
    }

    private void OnCancelAbandon()
    {
    }

    /// <summary>
    /// Stopping coroutines keeps a pending WaitAndAutheticate loop from resuming on a removed menu.
    /// The null check skips unhooking when there is no KeyController.
    /// </summary>
    protected override void Removing()
    {
        this.StopAllCoroutines();

        if (KeyController != null)
        { KeyController.OnEscapePressed.RemoveHandler(EscapePressed); }
		
        base.Removing();
    }


    /// <summary>
    /// Fires OnPlay at most once per assignment. It is cleared after the call, so later presses do
    /// nothing until a new callback is set.
    /// </summary>
    public void OnPlayPressed()
    {
        if (OnPlay != null)
        {
            OnPlay();
            OnPlay = null;
        }
    }

    /// <summary>
    /// OnLanguageSelected is attached to the popup's close event and detaches itself there, so the
    /// flag icon refreshes once per popup.
    /// </summary>
    public void OnLanguagePressed()
    {
        LanguagesPopup popup = PopupManager.Create<LanguagesPopup>("SelectLanguage");
        popup.OnClosedEvent.AddHandler(OnLanguageSelected);
        PopupManager.Show(popup, PopupShowOption.OnTop);
    }

    private void RefreshLanguageIcon()
    {
        // The sprite name is "flag_" followed by I18n.Language.
        UISprite icon = UnityUtils.GetComponentByName<UISprite>(this.gameObject, "Right/btnLanguage/flagPanel/flag");
        icon.spriteName = "flag_" + I18n.Language;
    }

    private void RefreshSocialNetworkIcon()
    {
        // Anonymous users see the social login button and info text; users signed in to a social
        // network see the logout button with their picture instead.
        SocialNetwork network = AuthenticationFacade.GetCurrentSocialNetwork();
        bool isAnonymous = network == SocialNetwork.Anonymous;

        this.gameObject.GetGameObjectByName("Bottom/btnSocial").SetActive(isAnonymous);
        this.gameObject.GetGameObjectByName("Bottom/btnLogOut").SetActive(!isAnonymous);
        this.gameObject.GetGameObjectByName("Bottom/socialInfo").SetActive(isAnonymous);

        SocialUser user = SocialFacade.GetSocialUser();

        // Storing socialName and refreshing sends the whole dictionary, so tip and version are
        // applied again too.
        this.AddLocalizationKey("socialName", user.Name);
        this.RefreshLocalization();

        string url = user.PictureUrl;

        // The picture loader gets a URL only when one exists; otherwise it is left untouched.
        if (!string.IsNullOrEmpty(url))
        {

            this.gameObject.GetComponentByName<ExternalPictureLoader>("Bottom/btnLogOut/picture").SetURL(url);
        }
    }

    /// <summary>
    /// Stores the value without refreshing, so callers refresh after adding all keys; RefreshKey
    /// stores and refreshes in one call.
    /// </summary>
    protected void AddLocalizationKey(string key, object value)
    {
        localizationDict[key] = value;
    }

    protected void RefreshKey(string key, object value)
    {
        localizationDict[key] = value;
        RefreshLocalization();
    }

    protected void RefreshLocalization()
    {
        this.RefreshLocalization(localizationDict);
    }

    /// <summary>
    /// Does nothing when this object has no LocaleFiller.
    /// </summary>
    protected void RefreshLocalization(Dictionary<string, object> replaceObject)
    {
        LocaleFiller filler = this.GetComponent<LocaleFiller>();

        if (filler != null)
        {
            filler.Refresh(replaceObject);
        }
    }

    private void OnLanguageSelected(object sender, System.EventArgs evt)
    {
        Popup popup = sender as Popup;
        popup.OnClosedEvent.RemoveHandler(OnLanguageSelected);
        RefreshLanguageIcon();
    }
    
    /// <summary>
    /// Login always targets Facebook, which makes Authenticate pass the parental gate first.
    /// </summary>
    public void OnSocialNetworkLogin()
    {    
        Authenticate(SocialNetwork.Facebook);
    }

    public void OnSocialNetworkLogout()
    {
        GenericConfirmationPopup popup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");        

        // FirstOrDefault gives 0 when there is no local anonymous user id, which selects the
        // new-game message. Otherwise the message shows that user's owned territory count under
        // the Territories key.
        long currentUserId = this.SocialFacade.GetLocalUserIds(SocialNetwork.Anonymous).FirstOrDefault();

        if (currentUserId != 0)
        {
            MapFacade mapFacade = Context.Instance.GetObject<MapFacade>();
            int ownedTerritoriesCount = mapFacade.GetOwnedTerritoriesCount(currentUserId);
            popup.SetReplaceObj (new Dictionary<string, object> { { "Territories", ownedTerritoriesCount } });
            popup.SetMessageId("LogoutConfirmationContinueGame");
        }
        else
        {
            popup.SetMessageId("LogoutConfirmationNewGame");
        }

        // Confirming signs in as Anonymous, which skips the parental gate; declining only runs
        // Close to redraw the social buttons.
        popup.SetData(
            ConfirmationLayout.TwoButtons,
            ()=> Authenticate(SocialNetwork.Anonymous),
            Close);

        PopupManager.Show(popup, PopupShowOption.OnTop);
    }

    /// <summary>
    /// Close clears this flag again.
    /// </summary>
    private void Authenticate(SocialNetwork network)
    {
        authenticating = true;
        this.StartCoroutine(WaitAndAutheticate(network));
    }

    /// <summary>
    /// Non-anonymous logins wait frame by frame for the parental gate. For Anonymous, gateResult
    /// stays null, which lets the check below pass. A failed or refused gate ends the coroutine
    /// with no loading and no popup.
    /// </summary>
    public IEnumerator WaitAndAutheticate(SocialNetwork network)
    {
        AsyncResult<bool> gateResult = null;

        if (network != SocialNetwork.Anonymous)
        {
            gateResult = ParentalControlFacade.ShowParentalGate();
            
            while (!gateResult.IsDone)
            {
                yield return null;
            }
        }

        // Proceeds when the gate was skipped, or when it succeeded and returned true.
        if (gateResult == null || (gateResult.Success && gateResult.Data))
        {
            // The menu anchors are hidden and the loading task started before authenticating. Both
            // are restored once the result is done, whatever the outcome.
            ShowLoading();

            AsyncResult result = AuthenticationFacade.Authenticate(network);

            while (!result.IsDone)
            {
                yield return null;
            }

            HideLoading();

            // Error code "canc" takes the same path as success and goes to Close without a popup.
            // Any other error is logged and shows NoServer when the internet is reachable, or
            // NoConnection otherwise.
            if (result.HasError && result.ErrorCode != "canc")
            {
                log.ErrorFormat("Authentication failed with error {0} : {1}", result.ErrorCode, result.ErrorMessage);

                GenericConfirmationPopup popup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
                popup.SetMessageId( HttpUtil.HasInternet() ? "NoServer" : "NoConnection" );
                // The single button retries with the same network, which starts a new coroutine;
                // the other callback runs Close.
                popup.SetData(
                    ConfirmationLayout.OneButton,
                    () => Authenticate(network),
                    Close);

                PopupManager.Show(popup, PopupShowOption.OnTop);
            }
            else
            {
                Close();
            }            
        }
        
    }

    /// <summary>
    /// Ends an authentication attempt and redraws the social buttons for whichever network is now
    /// current.
    /// </summary>
    private void Close()
    {
        authenticating = false;
        RefreshSocialNetworkIcon();
    }

    /// <summary>
    /// A trigger still held from an earlier call is flagged before being replaced, so no task keeps
    /// a trigger this class will never flag.
    /// </summary>
    private void ShowLoading()
    {
        if (loadingTrigger != null)
        {
            loadingTrigger.Flag = true;
        }

        // Only the three anchors are disabled; the loading bar object stays active.
        this.Turn(false);

        loadingTrigger = new FlagTrigger();
        // The task receives an anonymous object with parent and flagtrigger members; this new
        // trigger is the one HideLoading later flags.
        TaskConfiguredManager.Execute("ShowLoading", new { parent = this.gameObject.transform, flagtrigger = loadingTrigger }, string.Empty);
    }

    private void Turn(bool on)
    {
        leftAnchor.SetActive(on);
        rightAnchor.SetActive(on);
        bottomAnchor.SetActive(on);
    }

    /// <summary>
    /// With no trigger held, only the anchors are re-enabled.
    /// </summary>
    private void HideLoading()
    {
        if (loadingTrigger != null)
        {
            loadingTrigger.Flag = true;
            loadingTrigger = null;
        }

        this.Turn(true);
    }

    /// <summary>
    /// The toggles are looked up again on each call and cached for the press handlers. Their values
    /// mirror SoundManager's muted state.
    /// </summary>
    private void RefreshSoundButtons()
    {
        soundToggle = UnityUtils.GetComponentByName<UIToggle>(this.gameObject, "Right/btnSound");
        soundToggle.value = SoundManager.SoundsMuted;

        musicToggle = UnityUtils.GetComponentByName<UIToggle>(this.gameObject, "Right/btnMusic");
        musicToggle.value = SoundManager.MusicsMuted;
    }

    /// <summary>
    /// The toggle's new value is saved to UserPrefs and then applied: true mutes, false unmutes.
    /// OnMusicPressed does the same for music.
    /// </summary>
    public void OnSoundPressed()
    {
        UserPrefs.SoundMuted = soundToggle.value;

        if (soundToggle.value)
            SoundManager.MuteSounds();
        else
            SoundManager.UnmuteSounds();
    }

    public void OnMusicPressed()
    {
        UserPrefs.MusicMuted = musicToggle.value;

        if (musicToggle.value)
            SoundManager.MuteMusics();
        else
            SoundManager.UnmuteMusics();
    }
}
