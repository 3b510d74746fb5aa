using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Capabilities.Rarities;

/// <summary>
/// The view of a rune: its icon, on the frame of its rarity ("frame" followed by the rarity's
/// name, "frameEpic").
/// </summary>
public class RuneViewController : MonoBehaviour
{
	public void SetInfo(string iconName, RarityCategory rarity)
	{
		gameObject.GetComponentByName<UISprite>("icon").spriteName = iconName;
		gameObject.GetComponentByName<UISprite>("frame").spriteName = "frame" + rarity.Name;
	}
}
