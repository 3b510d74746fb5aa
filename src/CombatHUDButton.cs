/*
 * Drives a combat HUD button that swaps between normal and locked art. Init finds the icon, the
 * optional back and the optional forbidden child, caches the unlocked sprite names and applies the
 * stored enabled flag. The locked look appends "Locked" to the cached icon name and swaps the back
 * to a fixed sprite. SetNameReplace supplies substitutions that take effect only the next time the
 * names are cached, in Init or UpdateIcon.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

public class CombatHUDButton : Actor
{
	public string IconSpriteName;

	private UIButton button;
	private UISprite icon;
	private UISprite back;
	private string iconSprite;
	private string backSprite;
	private bool enabled = true;
	private Transform forbiddenContainer;
	private Dictionary<string, string> nameReplace = new Dictionary<string, string>();

	public override bool RequiresContext { get { return false; } }

	protected override void Init()
	{
		base.Init();
		button = GetComponent<UIButton>();
		icon = gameObject.GetComponentByName<UISprite>("icon");
		back = gameObject.GetComponentByName<UISprite>("back");
		forbiddenContainer = transform.FindChild("forbidden");

		CacheSprites();
		SetEnabled(enabled);
	}

	private void CacheSprites()
	{
		// IconSpriteName wins when it is set; otherwise the sprite already on the icon is taken,
		// and either one is passed through the name replacements.
		iconSprite = NameResolver.Resolve(string.IsNullOrEmpty(IconSpriteName) ? icon.spriteName : IconSpriteName, nameReplace);
		if (back != null)
		{
			backSprite = back.spriteName;
		}
	}

	public void SetNameReplace(Dictionary<string, string> replace)
	{
		nameReplace = replace;
	}

	public void UpdateIcon()
	{
		if (initialized)
		{
			// The sprites are put back on unlocked art first, even while inactive, before they are
			// recached. Otherwise the cache would pick up the locked name and add the suffix a
			// second time.
			bool wasEnabled = enabled;
			ApplySprites(true);
			CacheSprites();
			ApplySprites(wasEnabled);
			SetEnabled(wasEnabled);
		}
	}

	private void ApplySprites(bool unlocked)
	{
		icon.ChangeSprite(null, iconSprite + (!unlocked ? "Locked" : string.Empty), true);
		if (back != null)
		{
			back.ChangeSprite(null, !unlocked ? "btnDeployLocked" : backSprite, true);
		}
	}

	public void SetEnabled(bool enabled)
	{
		this.enabled = enabled;
		// Before Init, or while the button is inactive, only the flag is kept, and Init applies it
		// later.
		if (initialized && gameObject.activeInHierarchy)
		{
			button.isEnabled = enabled;
			icon.ChangeSprite(null, iconSprite + (!enabled ? "Locked" : string.Empty), true);
			if (back != null)
			{
				back.ChangeSprite(null, !enabled ? "btnDeployLocked" : backSprite, true);
			}
		}
	}

	public void SetForbidden(bool forbidden)
	{
		if (forbiddenContainer != null)
		{
			forbiddenContainer.gameObject.SetActive(forbidden);
		}
	}
}
