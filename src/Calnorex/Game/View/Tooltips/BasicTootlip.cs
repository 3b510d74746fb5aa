/*
 * A tooltip actor whose icon sprite is shown or hidden by toggling the icon's GameObject.
 */
using UnityEngine;

namespace Calnorex.Game.View.Tooltips
{
	public class BasicTootlip : Actor
	{
		public UISprite IconTarget;

		public void ShowIcon(bool show)
		{
			IconTarget.gameObject.SetActive(show);
		}
	}
}
