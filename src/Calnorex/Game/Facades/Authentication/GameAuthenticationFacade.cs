/*
 * Supplies the game's steps for confirming identity and merging accounts. Three overrides each
 * create a popup through the "popupManager" object from the context, give it a new AsyncResult,
 * show it on top and return that same AsyncResult, so the caller receives the answer held by the
 * popup. Anonymous users get an already completed true result and see no popup. The fourth
 * override builds a GameMergerUser from a JSON account record.
 */
using System;
using Calnorex.Commons.Backend.Communication.Login;
using Calnorex.Commons.Facades.Authentication;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Backend.Communication.Login;
namespace Calnorex.Game.Facades.Authentication {
  public class GameAuthenticationFacade : AuthenticationFacade {

    protected override AsyncResult<bool> ConfirmIdentity(SocialUser socialUser) {

      // Anonymous users don't require confirmation
      if (socialUser.Network == SocialNetwork.Anonymous) {
        return new AsyncResult<bool>(true);
      }

      // Show popup to the user asking confirmation
      PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");

      ConfirmUserPopup popup = popupManager.Create<ConfirmUserPopup>("confirmUserPopup");
      // The result is assigned before Show, so the popup already holds it when displayed, and the
      // caller gets that same instance back.
      popup.Result = new AsyncResult<bool>();
      popup.SocialUser = socialUser;
      popupManager.Show(popup, PopupShowOption.OnTop);

      return popup.Result;
    }

    protected override AsyncResult<MergerUser> ChooseUser(MergerOptions options) {

      // Show popup to the user asking which account should be selected
      PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");

      MultipleAccountPopup popup = popupManager.Create<MultipleAccountPopup>("MultipleAccountsPopup");
      popup.Result = new AsyncResult<MergerUser>();
      popup.Options = options;
      popupManager.Show(popup, PopupShowOption.OnTop);

      return popup.Result;
    }

    protected override AsyncResult<bool> ConfirmMerge(MergerUser chosenUser) {

      // Show popup to the user asking to confirm the merge with the selected account
      PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");

      AccountSelectedPopup popup = popupManager.Create<AccountSelectedPopup>("AccountSelectedPopup");
      popup.Result = new AsyncResult<bool>();
      popup.User = chosenUser;
      popupManager.Show(popup, PopupShowOption.OnTop);

      return popup.Result;
    }

    /// <summary>
    /// The network is not read from the JSON; it comes from the getNetwork callback, keyed by the
    /// userId read just above.
    /// </summary>
    protected override MergerUser MapMergerUser(JSONObject json, Func<long, SocialNetwork> getNetwork) {

      long userId = json.GetLong("userId");
      long vgnId = json.GetLong("vgnId");
      SocialNetwork network = getNetwork(userId);

      // A missing "stats" object is replaced with an empty one, so the reads below run against it
      // instead of dereferencing null.
      JSONObject stats = json.GetObject("stats") ?? new JSONObject();
      int coins = stats.GetInteger("coins");
      int xpLevel = stats.GetInteger("xp_level");
      int heroXpLevel = stats.GetInteger("hero_xp_level");

      JSONObject stock = json.GetObject("stock") ?? new JSONObject();
      // Stock quantities are looked up by numeric item-code keys and passed to the GameMergerUser
      // constructor in this order.
      int collectAnima = stock.GetInteger("5100");
      int assaultVehicles = stock.GetInteger("5101");
      int assaultTroops = stock.GetInteger("5102");
      int warMachines = stock.GetInteger("5103");

      return new GameMergerUser(network, userId, vgnId, coins, xpLevel, heroXpLevel, collectAnima, assaultVehicles,
        assaultTroops, warMachines);
    }
  }
}
