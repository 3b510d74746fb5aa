/*
 * Card for one arena opponent. SetUpData stores the opponent, the combat cost and the army
 * metadata, and starts loading the player picture. Init fills the texts, cost icon and badge, and
 * the attack button hands the stored opponent to OnApply.
 */
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Values;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Armies;

namespace Calnorex.Game.Popups {
  public class AttackColiseumCard : Actor {
    public System.Action<ArenaPlayer> OnApply { private get; set; }

    public string IconName { get; set; }

    public override bool RequiresContext {
      get { return false; }
    }

    public UnityEngine.GameObject LoseContainer;

    private ItemInfo cost;
    private ArenaPlayer arenaPlayer;
    private ArmyMetadata armyMetadata;

    /// <summary>
    /// Must run before Init, which reads all three stored values. An empty picture URL leaves the
    /// picture loader untouched.
    /// </summary>
    public void SetUpData(ArenaPlayer arenaPlayer, ItemInfo cost, ArmyMetadata armyMetadata, string pictureUrl) {
      this.arenaPlayer = arenaPlayer;
      this.cost = cost;
      this.armyMetadata = armyMetadata;
      if (!string.IsNullOrEmpty(pictureUrl)) {
        ExternalPictureLoader loader = UnityUtils.GetComponentByName<ExternalPictureLoader>(this.gameObject, "PlayerPict");
        loader.SetURL(pictureUrl);
      }
    }

    protected override void Init() {
      base.Init();
      Refresh();
      // The loss container shows only when the opponent's LossPoints is above zero.
      LoseContainer.SetActive(arenaPlayer.LossPoints > 0);
    }

    private void Refresh() {
      // A null cost shows the text UNKNOWN and leaves the button icon as it was. The badge is set
      // from the opponent's battle points.
      System.Collections.Generic.Dictionary<string, object> localeParams = new System.Collections.Generic.Dictionary<string, object> {
        { "oponentName", arenaPlayer.Nickname },
        { "winAmount", arenaPlayer.WinPoints },
        { "loseAmount", arenaPlayer.LossPoints },
        { "cost", cost != null ? cost.quantity.ToString() : "UNKNOWN" },
        { "range", armyMetadata.Level },
        { "armyType", StringUtils.Capitalize(armyMetadata.Type) }
      };
      if (cost != null) {
        UISprite icon = UnityUtils.GetComponentByName<UISprite>(this.gameObject, "btn/iconHolder/icon");
        icon.spriteName = cost.iconName;
      }
      UnityUtils.GetComponentInChildren<UserBadgeView>(this.gameObject).Setup(arenaPlayer.BattlePoints);

      LocaleFiller localeFiller = GetComponent<LocaleFiller>();
      localeFiller.Refresh(localeParams);
    }

    public void OnClickAttack() {
      // OnApply has no default, so it must be assigned before a click, as the popup does when it
      // creates the card.
      OnApply(arenaPlayer);
    }
  }
}
