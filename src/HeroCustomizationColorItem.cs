/*
 * A pooled color swatch for the hero customization popup: it holds the owning popup and one color
 * definition, paints its button with that definition's selector color, and reports presses back to
 * the popup's ColorItemSelected.
 */
using UnityEngine;
using Calnorex.Game.Models.HeroCustomization;

public class HeroCustomizationColorItem : Actor
{
    public HeroCustomizationColorDefinition ColorDefinition { get; private set; }

    public UIButton ColorBtn;
    public UISprite ColorSprite;
    public Selectable Selectable;
    public PooleablePrefab Pooleable;

    private HeroCustomizationPopup popup;

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    protected override void Init()
    {
        base.Init();

        this.UpdateColor();
    }

    /// <summary>
    /// Before initialization only the fields are stored and Init paints the color later, so a fresh
    /// pooled instance can be filled before Init runs.
    /// </summary>
    public void SetInfo(HeroCustomizationPopup popup, HeroCustomizationColorDefinition colorDef)
    {
        this.popup = popup;
        this.ColorDefinition = colorDef;
        if (Initialized)
        {
            this.UpdateColor();
        }
    }

    private void UpdateColor()
    {
        this.ColorBtn.defaultColor = ColorDefinition.SelectorColor;
        ColorBtn.UpdateColor(true);
    }

    //----------- EVENTOS CALLBACK DESDE UNITY GUI -----------//

    public void ColorPressed()
    {
        popup.ColorItemSelected(this);
    }
}
