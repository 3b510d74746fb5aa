/*
 * Draws one warehouse item cell. Setting Item to a different object marks the view dirty, and the
 * next Updating call runs Fill. Fill loads the icon, applies the locked or unlocked styling and
 * passes the texts to the LocaleFiller. SetGlow turns on a pulsing shader glow and the arrow, and
 * OnBuyClick reports unlocked items through OnItemSelected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Warehouses;

public class WarehouseItemView : UpdateableActor
{
    [HideInInspector]
    public Action<WarehouseItem> OnItemSelected;

    [HideInInspector]
    public WarehouseItem Item
    {
        get
        {
            return this.item;
        }

        set
        {
            // Items are compared by reference, so changes inside the same object do not trigger a
            // refill.
            if (value != this.item)
            {
                this.dirty = true;
                this.item = value;
            }
        }
    }

    private WarehouseItem item;
    private UITexture texture;
    private float lastGlowValue;
    private bool glow;
    private bool dirty;
    /// <summary>
    /// Taken from the hierarchy in Init, so that every cell, a locked one too, has it.
    /// </summary>
    private GameObject ArrowGO;

    public void Center()
    {
        this.GetComponent<UICenterOnChild>().Recenter();
    }

    public void SetGlow(bool value)
    {
        // Takes effect on the next Updating call. A pending refill clears it, so it must be called
        // after a new Item has been filled.
        this.glow = value;
    }

    protected override void Init()
    {
        base.Init();
        ArrowGO = UnityUtils.GetGameObjectByName(gameObject, "arrow");
    }

    protected virtual void Fill()
    {
        if (this.Item != null)
        {

            this.texture = UnityUtils.GetComponentByName<UITexture>(this.gameObject, "portrait/icon");
            // Copies the material so that later glow values change this cell only, not every
            // texture that shares the material.
            texture.material = new Material(texture.material);
            // A negative mip bias selects sharper mip levels. It is applied in place to the
            // current texture, before the icon is swapped below.
            texture.mainTexture.mipMapBias = -.5f;

            UnityUtils.GetComponentByName<UISprite>(this.gameObject, "btnBuy/cost/costIcon").spriteName = this.Item.CostIconName;

            if (!string.IsNullOrEmpty(this.Item.IconName))
            {
                
                Texture2D texture = AssetsManager.Load2<Texture2D>(this.Item.IconName + ".png");

                if (texture != null)
                {
                    UITexture portraitTexture = UnityUtils.GetComponentByName<UITexture>(this.gameObject, "portrait/icon");
                    portraitTexture.mainTexture = texture;
                }
                else
                {
                    Debug.LogError("texture path not found: " + this.Item.IconName);
                    Debug.LogWarning("No texture icon for item " + this.Item.Name);
                }
            }

            // Unlocked cells keep this template; the locked branch replaces it.
            string templateId = "RequiredLevelInfo";

            // elementos locked
            if (this.Item.Locked)
            {
                templateId = "MoreStockInfo";
                // The lock sprite stays hidden in both branches. A locked cell shows as dimmed to
                // 0.4 with no buy button.
                UnityUtils.GetComponentByName<UISprite>(this.gameObject, "lock").gameObject.SetActive(false);
                UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Quantity").gameObject.SetActive(true);
                UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Info").gameObject.SetActive(true);
                UnityUtils.GetGameObjectByName(gameObject, "btnBuy").SetActive(false);
                UnityUtils.GetComponentByName<UITexture>(this.gameObject, "portrait/icon").alpha = 0.4f;
                UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Title").alpha = 0.4f;
                UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Description").alpha = 0.4f;
                UnityUtils.GetGameObjectByName(gameObject, "newItemIcon").gameObject.SetActive(false);
            }
            else // elementos não locked
            {
                UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Info").gameObject.SetActive(false);
                UnityUtils.GetGameObjectByName(gameObject, "btnBuy").SetActive(true);
                UnityUtils.GetComponentByName<UISprite>(this.gameObject, "lock").gameObject.SetActive(false);
                UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Quantity").gameObject.SetActive(true);
                UnityUtils.GetComponentByName<UITexture>(this.gameObject, "portrait/icon").alpha = 1.0f;
                UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Title").alpha = 1.0f;
                UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Description").alpha = 1.0f;

                // The new marker appears only for unlocked items with MarkAsNew set.
                UnityUtils.GetGameObjectByName(gameObject, "newItemIcon").gameObject.SetActive(this.Item.MarkAsNew);
            }

            this.FillTexts(templateId);
        }
    }

    protected void FillTexts(string templateId)
    {
        // Add would throw on a repeated key, but all keys here differ. Both requiredLevel and
        // level carry RequiredLevel, and template passes on the chosen template id.
        Dictionary<string, object> replaces = new Dictionary<string, object>();
        replaces.Add("name", this.Item.Name);
        replaces.Add("cost", this.Item.CostQuantity);
        replaces.Add("quantity", this.Item.CurrentQuantity);
        replaces.Add("maxQuantity", this.Item.MaxQuantity);
        replaces.Add("requiredLevel", this.Item.RequiredLevel);
        replaces.Add("level", this.Item.RequiredLevel);
        replaces.Add("deltaQuantity", this.Item.DeltaQuantity);
        replaces.Add("template", templateId);

        LocaleFiller filler = this.GetComponent<LocaleFiller>();
        filler.Refresh(replaces);
    }

    public void OnBuyClick()
    {
        // Locked items never raise the callback, even if the buy button is clicked.
        if (this.OnItemSelected != null && !this.Item.Locked)
        {
            this.OnItemSelected(this.Item);
        }
    }

    protected override void Updating()
    {
        if (this.dirty)
        {
            // A refill clears the glow and hides the arrow, so any glow set before this frame is
            // dropped.
            this.glow = false;
            this.Fill();
            this.dirty = false;
            ArrowGO.SetActive(false);
        }

        if (this.glow)
        {
            ArrowGO.SetActive(true);
            this.UpdateGlow();
        }
        else if (this.lastGlowValue != 0)
        {
            this.SetGlowValue(0);
        }
        base.Updating();
    }

    private void UpdateGlow()
    {
        if (this.texture != null && this.texture.material != null)
        {
            // Maps the sine into the range 0 to 1 with a period of about 2.1 seconds. For example,
            // Time.time 0 gives 0.5 and Time.time near 0.52 gives 1.
            float value = (Mathf.Sin(Time.time * 3) + 1) / 2.0f;
            this.SetGlowValue(value);
        }
    }

    /// <summary>
    /// Only reached once texture is set, because a nonzero lastGlowValue can only come from
    /// UpdateGlow, which checks texture first.
    /// </summary>
    private void SetGlowValue(float glow)
    {
        this.lastGlowValue = glow;
        this.texture.material.SetFloat("_Ratio", this.lastGlowValue);
        this.texture.material.SetFloat("_Glow", 0.7f);

        if (this.texture.panel != null)
        {
            // Marks the panel dirty so the material change is redrawn.
            this.texture.panel.SetDirty();
        }
    }
}
