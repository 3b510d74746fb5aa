/*
 * Shows one level-up reward as an icon with a quantity label and fade animations. SetInfo must run
 * before Init, which applies the stored atlas, sprite and count; FadeIn and GoToOn then drive the
 * Animator and the Fading flag.
 */
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Utils.View;

public class LevelUpItem : Actor
{
    private const string FADE_IN_ANIM = "FadeIn";
    private const string ON_ANIM = "On";

    public LocaleFiller LocaleFiller;
    public UISprite Icon;
    public Animator Animator;

    private string iconName;
    private string atlasName;
    private int quantity;

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    public bool Fading { get; private set; }

    protected override void Init()
    {
        base.Init();

        this.Icon.atlas = NGUIUtils.FindAtlas(this.atlasName);
        this.Icon.spriteName = this.iconName;
        this.Icon.MakePixelPerfect();

        var replaceObj = new Dictionary<string, object> {
            { "count", this.quantity }
        };
        this.LocaleFiller.Refresh(replaceObj);
    }

    public void SetInfo(string iconName, string atlasName, int quantity)
    {
        this.iconName = iconName;
        // Icons named for the "cardContent" atlas are looked up in the "icons" atlas instead.
        this.atlasName = atlasName == "cardContent" ? "icons" : atlasName;
        this.quantity = quantity;
    }

    public void FadeIn()
    {
        this.Fading = true;
        // Plays the fade-in at 1.6 times normal speed; Fading stays true until
        // FadeInAnimationEnded or GoToOn is called.
        this.Animator.speed = 1.6f;
        this.Animator.Play(FADE_IN_ANIM);
    }

    public void FadeInAnimationEnded()
    {
        this.Fading = false;
    }

    public void GoToOn()
    {
        this.Animator.Play(ON_ANIM);
        this.Fading = false;
    }
}
