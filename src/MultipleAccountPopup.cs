/*
 * Lets the player choose which of two accounts to keep when merging them, in a blocking 2D popup.
 * Options and Result must be set before Init. Init fills each slot's localized text with that
 * account's stats, sets its network icon and wires its check button. Clicking a slot puts that
 * account into Result and closes the popup. A close with Result still not done sets a cancel error
 * on it instead.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Communication.Login;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Values;
using Calnorex.Game.Facades.Maps;

public class MultipleAccountPopup : GamePopup
 {
    public AsyncResult<MergerUser> Result;
    public MergerOptions Options;

    private MapFacade MapFacade { get; set;}

    public MultipleAccountPopup()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
        CloseButtonEnabled = false;
        CloseOnBackgroundClick = false;
    }

    protected override void Init()
    {
        base.Init();
        this.RefreshLocalization();
        RefreshTexts();
    }

    protected void RefreshTexts()
    {
        // The two slots are found by fixed child paths, so the prefab must contain holder/user1
        // and holder/user2 with these children.
        var filler1 = UnityUtils.GetComponentByName<LocaleFiller>(this.gameObject, "holder/user1");
        var filler2 = UnityUtils.GetComponentByName<LocaleFiller>(this.gameObject, "holder/user2");

        SetAccountSlot(filler1, Options.UserOne);
        SetAccountSlot(filler2, Options.UserTwo);

        // The sprite name is the network name with its first letter lowercased plus "Icon". For
        // example, a network named "Mail" gives "mailIcon".
        UnityUtils.GetComponentByName<UISprite>(this.gameObject, "holder/user1/iconHolder/icon").spriteName = StringUtils.Uncapitalize(Options.UserOne.Network.Name) + "Icon";
        UnityUtils.GetComponentByName<UISprite>(this.gameObject, "holder/user1/iconHolder/icon").MakePixelPerfect();
        UnityUtils.GetComponentByName<UISprite>(this.gameObject, "holder/user2/iconHolder/icon").spriteName = StringUtils.Uncapitalize(Options.UserTwo.Network.Name) + "Icon";
        UnityUtils.GetComponentByName<UISprite>(this.gameObject, "holder/user2/iconHolder/icon").MakePixelPerfect();

        // Each check button gets its own handler, so the slot that was clicked decides which
        // account is returned.
        EventDelegate.Add(UnityUtils.GetComponentByName<UIButton>(this.gameObject, "holder/user1/btnCheck").onClick, UserOneClicked);
        EventDelegate.Add(UnityUtils.GetComponentByName<UIButton>(this.gameObject, "holder/user2/btnCheck").onClick, UserTwoClicked);
    }
    
    private void UserOneClicked()
    {
        Result.FillData(Options.UserOne);
        // Result is filled before Close runs, so the cancel branch in Close finds it done and
        // leaves the choice in place.
        this.Close();
    }

    private void UserTwoClicked()
    {
        Result.FillData(Options.UserTwo);
        this.Close();
    }

    private void SetAccountSlot(LocaleFiller filler, MergerUser mergerUser)
    {
        // The game-specific stats come from the GameMergerUser view of the account. The network
        // name comes from the base MergerUser.
        var gameMergerUser = mergerUser as Calnorex.Game.Backend.Communication.Login.GameMergerUser;
        var replaceObj = new Dictionary<string, object>();
        replaceObj.Add("socialNetwork", mergerUser.Network.Name);
        replaceObj.Add("xp", (object)gameMergerUser.XpLevel);
        replaceObj.Add("heroXp", (object)gameMergerUser.HeroXpLevel);
        replaceObj.Add("gems", (object)gameMergerUser.Coins);
        replaceObj.Add("gold", (object)gameMergerUser.Gold);
        replaceObj.Add("food", (object)gameMergerUser.Food);
        replaceObj.Add("wood", (object)gameMergerUser.Wood);
        replaceObj.Add("metal", (object)gameMergerUser.Metal);
        replaceObj.Add("current", (object)MapFacade.GetOwnedTerritoriesCount(gameMergerUser.UserId));
        replaceObj.Add("total", (object)MapFacade.GetTotalTerritories(1));
        // The filler replaces its placeholders with these keys, so the names here must match the
        // slot's localized strings.
        filler.Refresh(replaceObj);
    }

    public override void Close()
    {
        base.Close();

        // The base close runs first. A Result with no account chosen by then is failed with the
        // "canc" code, so a waiting caller is not left pending.
        if(!Result.IsDone)
        {
            Result.SetError("canc", "Users merging cancelled");
        }
    }
}
