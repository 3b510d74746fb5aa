/*
 * Displays one sidebar menu entry for its assigned SidebarItem. It builds the icon sprite name
 * from the item's name, shows a notification sign when the facade reports one for that name, and
 * fills localized text with the name. Clicks go back to the owner through OnItemSelected. Item and
 * SidebarFacade must be set before UpdateIcons runs, because every step reads them. The owner
 * calls UpdateIcons again to refresh the entry.
 */
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Sidebars;
using System.Collections.Generic;
using System;

public class SidebarItemView : Actor
{
    private const String SIDEBAR_PREFIX                             = "sideBar";
    private const String ICON_SUFIX                                 = "Icon";

    override public bool RequiresContext
    {
        get { return false; }
    }

    public System.Action<SidebarItem> OnItemSelected                { get; set; }
    public SidebarItem Item                                         { get; set; }
    /// <summary>
    /// The setter is public and the getter private, so the owner injects the facade but outside
    /// code cannot read it back.
    /// </summary>
    public SidebarFacade SidebarFacade                              { private get; set; }

    protected override void Init()
    {
        base.Init();
        UpdateIcons();
    }

    public void UpdateIcons()
    {
        SetupIcon();
        SetupSign();
        FillTexts();
    }

    private void SetupIcon()
    {
        // The sprite name is "sideBar" + name + "Icon". For example, "Settings" gives
        // "sideBarSettingsIcon".
        String iconSpriteName                                       = String.Format("{0}{1}{2}", SIDEBAR_PREFIX, Item.Name, ICON_SUFIX);
        UISprite icon = gameObject.GetComponentByName<UISprite>("icon/icon");
        icon.spriteName                                             = iconSpriteName;
    }

    private void SetupSign()
    {
        // The "sign" child is active only while the facade reports a notification for this entry's
        // name.
        bool showSign                                               = SidebarFacade.HasNotification(Item.Name); 
        gameObject.GetGameObjectByName("sign").SetActive(showSign);
    }

    protected void FillTexts()
    {
        
        // The item name is passed to the LocaleFiller under the key "Name".
        Dictionary<string, object> parameters                       = new Dictionary<string, object>();
        parameters.Add("Name", Item.Name);

        LocaleFiller localeFiller                                   = GetComponent<LocaleFiller>();
        localeFiller.Refresh(parameters);
    }

    public void OnClick()
    {
        // OnItemSelected must be assigned; the owner sets it when it builds the entry.
        OnItemSelected(Item);
    }

}
