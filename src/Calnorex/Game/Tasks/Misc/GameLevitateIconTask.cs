using UnityEngine;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Tasks.Misc;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Game.Tasks.Misc
{
	/// <summary>
	/// The game's floating icon: a sprite (of the atlas named, or the icon's own) and, above zero,
	/// a quantity, a little over the anchor.
	/// </summary>
	public class GameLevitateIconTask : LevitateIconTask
	{
		private readonly string iconName;
		private readonly string atlasName;
		private readonly int quantity;

		public GameLevitateIconTask(string iconName, string atlasName, Transform anchor, int quantity, IInteractive interactive)
			: base(anchor, Vector3.up, interactive)
		{
			this.iconName = iconName;
			this.atlasName = atlasName;
			this.quantity = quantity;
		}

		protected override void SetupIcon()
		{
			UISprite sprite = UnityUtils.GetComponentByName<UISprite>(Icon, "icon");
			if (sprite != null)
			{
				if (!string.IsNullOrEmpty(atlasName))
				{
					sprite.atlas = NGUIUtils.FindAtlas(atlasName);
				}
				sprite.spriteName = iconName;
			}
			UILabel label = UnityUtils.GetComponentByName<UILabel>(Icon, "quantity");
			if (label != null)
			{
				label.text = quantity.ToString();
				label.gameObject.SetActive(quantity > 0);
			}
		}
	}
}
