using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using UnityEngine;

/// <summary>
/// What the player was given (a redeemed PIN): an amount of a stat with its icon, or an item
/// with its picture.
/// </summary>
public class RewardPopup : GamePopup {

	public RewardPopup() {
		BlockScreen = true;
	}

	/// <summary>
	/// An amount of a stat, shown with the icon of the atlas.
	/// </summary>
	public void SetupData(int quantity, string iconName, string atlasName) {
		SetReplaceValue("quantity", quantity);
		NGUIUtils.ChangeSprite(UnityUtils.GetComponentByName<UISprite>(gameObject, "icon"), atlasName, iconName);
		UnityUtils.GetGameObjectByName(gameObject, "picture").SetActive(false);
	}

	/// <summary>
	/// The item of the code, shown by the picture at the path.
	/// </summary>
	public void SetupData(int code, string iconPath) {
		SetReplaceValue("quantity", 1);
		SetReplaceValue("itemCode", code);
		UnityUtils.GetComponentByName<UITexture>(gameObject, "picture").mainTexture = Resources.Load<Texture>(iconPath);
		UnityUtils.GetGameObjectByName(gameObject, "icon").SetActive(false);
	}
}
