/*
 * Fills a locked warehouse cell with a shorter Fill. It loads the icon, dims only the portrait to
 * 0.4 while the title stays at full alpha, and passes the RequiredLevelInfo template. The buy
 * button, labels and markers are left as they are.
 */
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class WarehouseLockedItemView : WarehouseItemView
{
    /// <summary>
    /// The base class texture field is not assigned here, so UpdateGlow skips the shader and
    /// SetGlow only shows the arrow.
    /// </summary>
    protected override void Fill()
    {
        if (this.Item != null)
        {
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


            string templateId = "RequiredLevelInfo";

            UnityUtils.GetComponentByName<UITexture>(this.gameObject, "portrait/icon").alpha = 0.4f;
            UnityUtils.GetComponentByName<UILabel>(this.gameObject, "Title").alpha = 1.0f;

            this.FillTexts(templateId);
        }
    }
}
