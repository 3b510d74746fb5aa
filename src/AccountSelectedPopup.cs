/*
 * Asks the player to confirm one account. The caller sets User and Result before Init runs. Init
 * fills the network and territory counts and the account slot texts, and the buttons resolve
 * Result with true or false. If the popup closes without an answer, Close reports a cancel error
 * to whoever waits on Result.
 */
using UnityEngine;
using Calnorex.Commons.Backend.Communication.Login;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Values;
using Calnorex.Game.Backend.Communication.Login;
using Calnorex.Game.Facades.Maps;

public class AccountSelectedPopup : GamePopup
{
    public AsyncResult<bool> Result;
    public MergerUser User;

    public AccountSelectedPopup()
    {
        this.LayerType = PopupLayerType.UI_2D;
        this.BlockScreen = true;
        this.CloseOnBackgroundClick = false;
        this.CloseButtonEnabled = false;
    }

    private MapFacade MapFacade
    {
        get;
        set;
    }

    protected override void Init()
    {
        base.Init();

        this.SetReplaceValue("SocialNetwork", this.User.Network.Name);
        // Networks other than Anonymous get the literal key "SocialNetwork". The anonymous network
        // gets its own name instead.
        this.SetReplaceValue("socialMessage", this.User.Network != SocialNetwork.Anonymous ? "SocialNetwork" : this.User.Network.Name);
        this.SetReplaceValue("current", this.MapFacade.GetOwnedTerritoriesCount(this.User.UserId));
        // The owned count uses the selected user's id, while the total is read with the fixed
        // argument 1.
        this.SetReplaceValue("total", this.MapFacade.GetTotalTerritories(1));

        this.RefreshTexts();
        this.RefreshLocalization();
    }

    protected void RefreshTexts()
    {
        LocaleFiller filler = UnityUtils.GetComponentByName<LocaleFiller>(this.gameObject, "holder/user1");
        this.SetAccountSlot(filler, this.User);

        UnityUtils.GetComponentByName<UISprite>(this.gameObject, "holder/user1/iconHolder/icon").spriteName = StringUtils.Uncapitalize(this.User.Network.Name) + "Icon";
        // Resizes the icon to fit the sprite assigned just above, so the sprite name must be set
        // first.
        UnityUtils.GetComponentByName<UISprite>(this.gameObject, "holder/user1/iconHolder/icon").MakePixelPerfect();
    }

    private void SetAccountSlot(LocaleFiller filler, MergerUser mergerUser)
    {
        // User must be a GameMergerUser. With the as cast, any other type gives null, and reading
        // XpLevel would then throw.
        GameMergerUser gameUser = mergerUser as GameMergerUser;

        var replaces = new System.Collections.Generic.Dictionary<string, object>();
        replaces.Add("socialNetwork", mergerUser.Network.Name);
        replaces.Add("xp", gameUser.XpLevel);
        replaces.Add("heroXp", gameUser.HeroXpLevel);
        // The gems value comes from Coins.
        replaces.Add("gems", gameUser.Coins);
        replaces.Add("gold", gameUser.Gold);
        replaces.Add("food", gameUser.Food);
        replaces.Add("wood", gameUser.Wood);
        replaces.Add("metal", gameUser.Metal);

        filler.Refresh(replaces);
    }

    public void OnConfirm()
    {
        // Filling Result before Close marks it done, so Close adds no cancel error.
        this.Result.FillData(true);
        this.Close();
    }

    public void OnCancel()
    {
        this.Result.FillData(false);
        this.Close();
    }

    public override void Close()
    {
        // Any close that comes without OnConfirm or OnCancel, such as one from outside, ends here
        // with error code "canc".
        base.Close();
        if (!this.Result.IsDone)
        {
            this.Result.SetError("canc", "User confirmation cancelled");
        }
    }
}
