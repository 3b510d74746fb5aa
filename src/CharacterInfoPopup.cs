/*
 * Shows a screen-blocking character info popup for a card model. Create builds the popup through
 * the popup manager and stores the model. Setup fills its UI parts and texts, and AfterShow plays
 * the card open sound.
 */
using System.Collections;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.UI.Parts;

public class CharacterInfoPopup : GamePopup {
  public LocaleFiller LocaleFiller;

  private ICardStockable cardModel;

  public CharacterInfoPopup()
    : base() {
    LayerType = PopupLayerType.UI_3D;
    BlockScreen = true;
    CloseOnBackgroundClick = false;
  }

  public static CharacterInfoPopup Create(ICardStockable cardModel) {
    CharacterInfoPopup popup = Context.Instance.GetObject<PopupManager>("popupManager").Create<CharacterInfoPopup>("CharInfoPopup");
    popup.cardModel = cardModel;
    return popup;
  }

  protected override void AfterShow() {
    base.AfterShow();
    Context.Instance.GetObject<Calnorex.Commons.Sounds.InterpretSoundEvent>("interpretSoundEvent").NotifyEvent("FX", "Card.Open");
  }

  /// <summary>
  /// Waits one frame before and one frame after filling the UI parts and localized text from the
  /// card model, which Create must already have set.
  /// </summary>
  public override IEnumerator Setup() {
    yield return null;
    UIPartUtils.UpdateUIPartControllers(this.gameObject, cardModel.Model);
    LocaleFiller.Refresh(cardModel.GetLocReplaceObject());
    yield return null;
  }
}
