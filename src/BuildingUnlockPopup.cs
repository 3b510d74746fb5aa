/*
 * Shows a screen-blocking popup announcing a building unlock, with the item name and unlock level
 * passed to its text by SetData.
 */
using Calnorex.Commons.Utils.Unity;

public class BuildingUnlockPopup : GamePopup {
  private string itemName;

  public BuildingUnlockPopup()
    : base() {
    BlockScreen = true;
  }

  protected override void Init() {
    base.Init();
    RefreshLocalization();
    // If SetData has not run yet, itemName is null and the sprite name is just "unlock"; otherwise
    // an item such as Forge gives unlockForge.
    UnityUtils.GetComponentByName<UISprite>(base.gameObject, "imageContainer/image").spriteName = "unlock" + itemName;
  }

  public void SetData(string itemName, int unlockLevel) {
    this.itemName = itemName;

    SetReplaceValue("itemName", itemName);
    SetReplaceValue("level", unlockLevel);
  }

  public override void Close() {
    base.Close();
  }
}
