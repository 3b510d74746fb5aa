/*
 * Builds a popup with three child sprites, each carrying a SpriteResolver, then resolves the popup
 * to Blue and to Red, checking that colour-named sprites switch while a name without a colour
 * stays put.
 */
using Calnorex.Game.View.Skin;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.View
{
	/// <summary>
	/// A popup skinned for a team, as CombatResultPopup does: the sprite resolvers on it and under it take
	/// the team's colour.
	/// </summary>
	public class SkinTests
	{
		/// <summary>
		/// Parents the child under the popup so the resolver on the popup reaches it.
		/// </summary>
		private static UISprite AddSkinnedSprite(GameObject parent, string name, string spriteName)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			UISprite sprite = child.AddComponent<UISprite>();
			sprite.spriteName = spriteName;
			child.AddComponent<SpriteResolver>();
			return sprite;
		}

		[Fact]
		public void ASkinnedObjectsSpritesUnderItTakeTheTeamColourHiddenOnesToo()
		{
			EngineHost.Reset();
			GameObject popup = new GameObject("popup");
			UISprite banner = AddSkinnedSprite(popup, "banner", "bannerRed");
			UISprite flag = AddSkinnedSprite(popup, "flag", "flagRed");
			// Deactivated before resolving, so the test shows hidden children are still
			// recoloured.
			flag.gameObject.SetActive(false);
			UISprite plain = AddSkinnedSprite(popup, "plain", "frame");

			SkinComponentResolver resolver = popup.AddComponent<SkinComponentResolver>();
			resolver.Resolve(ColorName.Blue, popup);

			Assert.Equal("bannerBlue", banner.spriteName);
			Assert.Equal("flagBlue", flag.spriteName);
			// "frame" has no team colour in its name, so it is expected to stay unchanged.
			Assert.Equal("frame", plain.spriteName);

			// Resolving back to Red shows the swap works in both directions.
			resolver.Resolve(ColorName.Red, popup);
			Assert.Equal("bannerRed", banner.spriteName);
		}
	}
}
