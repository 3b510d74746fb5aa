/*
 * Result icon with a localized count and a fade-in animation; Init reads the icon, atlas and
 * quantity stored by SetInfo, so SetInfo must run first.
 */
using System.Collections.Generic;

using Calnorex.Commons.Utils.View;

using UnityEngine;

public class CombatResultItem : Actor
{
	public LocaleFiller LocaleFiller;
	public UISprite Icon;
	public Animator Animator;

	private const string FADE_IN_ANIM = "FadeIn";

	private const string ON_ANIM = "On";

	private string iconName;
	private string atlasName;
	private int quantity;

	public CombatResultItem()
		: base()
	{
	}

	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// True from FadeIn until FadeInAnimationEnded or GoToOn sets it back.
	/// </summary>
	public bool Fading { get; private set; }

	protected override void Init()
	{
		base.Init();

		Icon.atlas = NGUIUtils.FindAtlas(atlasName);
		Icon.spriteName = iconName;
		Icon.MakePixelPerfect();
		Dictionary<string, object> count = new Dictionary<string, object>();
		count.Add("count", quantity);
		LocaleFiller.Refresh(count);
	}

	public void SetInfo(string iconName, string atlasName, int quantity)
	{
		this.iconName = iconName;
		// The "cardContent" atlas is swapped for "icons"; any other name is used as given.
		this.atlasName = atlasName == "cardContent" ? "icons" : atlasName;
		this.quantity = quantity;
	}

	public void FadeIn()
	{
		Fading = true;
		Animator.Play(FADE_IN_ANIM);
	}

	public void FadeInAnimationEnded()
	{
		Fading = false;
	}

	public void GoToOn()
	{
		Animator.Play(ON_ANIM);
		Fading = false;
	}
}
