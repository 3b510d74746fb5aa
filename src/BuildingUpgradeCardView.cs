/*
 * Drives the front face of a building-upgrade card. Init shows the front face, and each Refresh
 * reads the BuildingUpgradeCard behind Card, toggles child objects found by name under FrontFace,
 * loads the icon texture and fills the costs grid. Broken buildings show the description block
 * instead of the upgrade block. Cards whose Type is "Chest" hide the level and cost-bar elements.
 * The upgrade block is filled through BuildingUpgradeInfoView.Fill with the first upgrade entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class BuildingUpgradeCardView : GameCardView
{
    Vector2 clipOffset;

	protected override void Init ()
	{
		base.Init ();
		// Turns the card to its front face once base initialization is done, since every lookup in
		// Refresh searches under FrontFace.
		FlipToFace(FrontFace, false, true);
	}

    List<BuildingUpgradeInfoView> upgradesTiles = new List<BuildingUpgradeInfoView>();

    void ShowUpradeInfo()
	{
		// Only the first entry of UpgradeList is shown, so a non-null list must hold at least one
		// entry.
		if((((BuildingUpgradeCard)Card).UpgradeList != null))
		{
			BuildingUpgradeInfoView tile = UnityUtils.GetComponentByName<BuildingUpgradeInfoView>(FrontFace, "infoUpgrade");
			FillUpgradeTile(tile, ((BuildingUpgradeCard)Card).UpgradeList[0]);
		}
    }

	void FillUpgradeTile(BuildingUpgradeInfoView tile, UpgradeInfo data)
	{
		tile.Fill (data);
	}

	public override void Refresh ()
	{
		base.Refresh ();
        
        BuildingUpgradeCard card = (BuildingUpgradeCard)Card;

        UnityUtils.GetGameObjectByName(FrontFace, "infoDescription").gameObject.SetActive(card.IsBrokenBuilding);
        UnityUtils.GetGameObjectByName(FrontFace, "infoUpgrade").gameObject.SetActive(!card.IsBrokenBuilding);

        if (UnityUtils.GetGameObjectByName(FrontFace, "Level") != null)
        {
            UnityUtils.GetGameObjectByName(FrontFace, "Level").gameObject.SetActive(card.Type != "Chest");
            UnityUtils.GetGameObjectByName(FrontFace, "levelStrip").gameObject.SetActive(card.Type != "Chest");
        }

        if (UnityUtils.GetGameObjectByName(FrontFace, "infoUpgrade") != null)
        {
            UnityUtils.GetGameObjectByName(FrontFace, "infoUpgrade").gameObject.SetActive(!card.IsBrokenBuilding);
        }
        
        var costBar = UnityUtils.GetGameObjectByName(FrontFace, "costsBarInfo");

        if (costBar != null && UnityUtils.GetGameObjectByName(costBar, "bar") != null)
        {
            UnityUtils.GetGameObjectByName(costBar, "bar").gameObject.SetActive(card.Type != "Chest");
        }

	    if(!card.IsBrokenBuilding)
        {
		    ShowUpradeInfo();
	    }

        UITexture bigIcon   = UnityUtils.GetComponentByName<UITexture>(FrontFace, "bigIcon");
        UITexture icon      = UnityUtils.GetComponentByName<UITexture>(FrontFace, "icon");
        // Chosen before the path check: BigIcon true uses bigIcon, false uses icon, and the other
        // one is hidden below.
        UITexture texture   = card.BigIcon ? bigIcon : icon;

		if (!string.IsNullOrEmpty(card.IconPath))
		{
            icon.gameObject.SetActive(!card.BigIcon);
            bigIcon.gameObject.SetActive(card.BigIcon);
			Texture2D tex = AssetsManager.Load<Texture2D>(card.IconPath);
			if (tex != null)
			{
                texture.mainTexture = tex;
                // A negative mip bias makes sampling pick sharper, higher-resolution mip levels.
                texture.mainTexture.mipMapBias = -1;
			}
		}
		else
		{
			Debug.LogWarning("No texture icon for item "+ card.ItemName + " level "+ card.ItemLevel);
		}

        var costsGrid = UnityUtils.GetComponentByName<UIGrid>(FrontFace, "costsBarInfo/grid");

        // Locked cards leave the costs grid untouched; unlocked ones fill it from card.Costs.
        if (card.IsLocked)
        {
        } 
        else
        {
            FillCostsGrid(costsGrid, card.Costs);
        }
        
	}
}
