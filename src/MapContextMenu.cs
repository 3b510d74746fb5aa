/*
 * Context menu popup for a map item whose texts are filled from a replacement dictionary; its move
 * button runs OnMove and then closes the menu. SetItemInfo must be called before Init, because
 * Init resolves the blue skin and refreshes localization with that dictionary.
 */
using System;

using Calnorex.Commons.Injection;
using Calnorex.Game.Models.Character;
using Calnorex.Game.View.Skin;

using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Items;

public class MapContextMenu : GamePopup
{
    [HideInInspector]
    public Action OnMove;

    private CameraInput cameraInput;
    private float creationTime;

    private const int BUTTONS_WIDTH = 105;

    private bool isUpgrading;

    private Dictionary<string, object> locReplaceObj;

    protected Color blueOutline = new Color(43f/255f, 68f/255f, 100f/255f);
    protected Color redOutline = new Color(109f/255f, 27f/255f, 27f/255f);

    public MapContextMenu()
    {
        this.ShowHudAfterClose = true;
        this.CloseOnBackgroundClick = false;
        this.BlockScreenTask = string.Empty;
        // Blocks the screen with an empty blocker task name, and background clicks do not close
        // the menu.
        this.BlockScreen = true;
    }

    public bool ShowHudAfterClose { get; set; }

    #region Unity life cycle

    protected override void Init()
    {
        base.Init();
        
        this.cameraInput = Context.Instance.GetObject<CameraInput>("cameraInput");

        this.GetComponent<SkinComponentResolver>().Resolve(ColorName.Blue, this);

        this.SetTexts();
    }
    #endregion

    #region Private methods

    private void SetTexts()
    {
        RefreshLocalization(locReplaceObj);
    }

    #endregion

    public void SetItemInfo(Dictionary<string, object>  locReplaceObj, bool isUpgrading)
    {
        this.isUpgrading = isUpgrading;
        this.locReplaceObj = locReplaceObj;
        // Writes the "state" key into the caller's own dictionary rather than a copy, overwriting
        // any existing value.
        this.locReplaceObj["state"] = isUpgrading ? "Upgrading" : "Producing";
    }

    #region IPopup implementation

    protected override void AfterClose()
    {
        // Reshows the current HUD only when ShowHudAfterClose is true, which is the value set by
        // the constructor.
        if (this.ShowHudAfterClose) WorldSwitcher.CurrentHud.Show();
    }

    protected override void BeforeShow()
    {
        base.BeforeShow();
    }

    protected override void Shown()
    {
    }

    protected override void Updating()
    {
        base.Updating();
    }
    #endregion

    #region UI Handlers

    public void OnMoveClick()
    {
        if (this.OnMove != null)
        {
            // OnMove runs before Close is called.
            this.OnMove.Invoke();
        }

        this.Close();
    }

    #endregion
}
