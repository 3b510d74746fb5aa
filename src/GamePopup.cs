/*
 * Base for game popups. Before showing, it adds the default close and help buttons through
 * configured tasks. It hides the current HUD when loading starts and shows it again after close
 * only if it was visible before. Once shown, it can close itself on camera zoom or drag. It
 * removes any child UIInteractionFilter when closed without being kept, and when removed. ShowHelp
 * opens the help popup named by HelpId over this one.
 */
using UnityEngine;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.View;

public class GamePopup : Popup
{
    private bool closeButtonCreated = false;
    private bool helpButtonCreated = false;
    /// <summary>
    /// Holds whether the HUD was visible when this popup hid it; SetHudState(false) uses it to
    /// decide whether to restore the HUD.
    /// </summary>
    protected bool HudInitialState;
    /// <summary>
    /// When false, SetHudState leaves the HUD untouched in both directions.
    /// </summary>
    protected bool HidesHUDEnabled = true;

    public GamePopup()
    {
        CloseButtonEnabled = true; //Close button enabled by default for popups that extend GamePopup
        HelpButtonEnabled = false; //Help button disabled by default
        HelpId = "DefaultHelpId"; //Default help Id used when help button created
    }

    protected WorldSwitcher WorldSwitcher { get; set; }
    protected CameraInput CameraInput { get; set; }

    /// <summary>
    /// Checked only once, when the popup is shown, and only if the current world's camera is not
    /// kinematic.
    /// </summary>
    protected virtual bool CloseOnCameraInput
    {
        get { return false; }
    }

    protected bool CloseButtonEnabled { get; set; }

    protected bool HelpButtonEnabled { get; set; }

    protected string HelpId { get; set; }

    protected override void Init()
    {
        base.Init();
    }

    protected override void TransitionClosedToLoading()
    {
        base.TransitionClosedToLoading();
        SetHudState(true);
    }

    protected override void Shown()
    {
        base.Shown();
        if(CloseOnCameraInput && !WorldSwitcher.CurrentWorld.GetCamera().IsKinematic)
        {
            if (CameraInput.Zooming() || CameraInput.Dragging())
            {
                Close();
            }            
        }
    }

    /// <summary>
    /// Passing true records the HUD's visibility and then hides it. Passing false shows the HUD
    /// only if it was visible at that time, so a HUD hidden before the popup opened stays hidden
    /// after close.
    /// </summary>
    protected virtual void SetHudState(bool hides)
    {
        if(HidesHUDEnabled && WorldSwitcher.CurrentHud != null)
        {
            if (hides)
            {
                HudInitialState = WorldSwitcher.CurrentHud != null && WorldSwitcher.CurrentHud.IsVisible();
                WorldSwitcher.CurrentHud.Hide();
            }
            else if (HudInitialState)
            {
                WorldSwitcher.CurrentHud.Show();
            }
        }
    }

    protected override void BeforeShow()
    {
        base.BeforeShow();
        if (CloseButtonEnabled)
            AddCloseButton();
        if (HelpButtonEnabled)
            AddHelpButton();
    }

    /// <summary>
    /// A popup kept after close keeps its filter; Removing takes the filter off in either case.
    /// </summary>
    protected override void TransitionClosingToClosed()
    {
        if (!DontDestroyOnClose)
            TryRemoveInteractionFilter();
        base.TransitionClosingToClosed();
    }

    private void TryRemoveInteractionFilter()
    {
        var filter = gameObject.GetComponentInChildren<UIInteractionFilter>();
        if (filter != null)
        {
            filter.RemoveFromController();
        }
    }

    protected override void Removing()
    {
        TryRemoveInteractionFilter();
        base.Removing();
    }

    protected void AddCloseButton()
    {
        // The flag keeps a popup that is shown more than once from getting a second button.
        if (closeButtonCreated)
            return;

        closeButtonCreated = true;

        TaskConfiguredManager.Execute("AddDefaultCloseButton", new { parent = transform, maxDepth = NGUIUtils.GetMaxDepth(transform.parent), call = new EventDelegate(ClosePressed) });
    }

    protected void AddHelpButton()
    {
        if (helpButtonCreated)
            return;

        helpButtonCreated = true;

        TaskConfiguredManager.Execute("AddDefaultHelpButton", new { parent = transform, maxDepth = NGUIUtils.GetMaxDepth(transform.parent), call = new EventDelegate(HelpPressed) });
    }

    public virtual void ClosePressed()
    {
        Close();
    }

    public virtual void HelpPressed()
    {
        ShowHelp();
    }

    protected override void AfterClose()
    {
        base.AfterClose();
        SetHudState(false);
    }

    /// <summary>
    /// The help popup is created with the name replace value set to HelpId and opened over this
    /// popup.
    /// </summary>
    protected void ShowHelp()
    {
        var popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
        var replace = new System.Collections.Generic.Dictionary<string, object>();
        replace.Add("name", HelpId);

        var popup = popupManager.Create<GamePopup>("helpPopup", replace);
        // Its texts are the help of that name.
        popup.RefreshLocalization();
        popupManager.Show(popup, PopupShowOption.Over);
    }
}
