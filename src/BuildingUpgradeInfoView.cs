/*
 * Fills one upgrade row: it picks the type sprite from the upgrade's icon type and hands the text
 * values to a LocaleFiller.
 */
using System.Collections.Generic;

public class BuildingUpgradeInfoView: UnityEngine.MonoBehaviour
{			
    public UISprite typeIcon;

	public LocaleFiller localeFiller;

	public void Fill(UpgradeInfo data)
	{		
		SetTypeIcon (data.Icon);

		// Copies ReplaceObjs so the upgrade's own dictionary is not changed; Add throws if the
		// copy already holds group or textId.
		Dictionary<string, object> filler = new Dictionary<string, object>(data.ReplaceObjs);
        filler.Add("group", data.Icon);
        filler.Add("textId", data.TextId);
        localeFiller.Refresh(filler);
	}		

	void SetTypeIcon(UpgradeInfo.IconType type)
	{
		string icon;
		switch(type)
		{		
		case UpgradeInfo.IconType.Units:
			icon = "btnIcon03";
			break;
		case UpgradeInfo.IconType.Buildings:
			icon = "btnIcon01";
			break;
		case UpgradeInfo.IconType.Map:
			icon = "mapIcon";
			break;
		case UpgradeInfo.IconType.Battle:
			icon = "tacticalPowerIcon";
			break;
		// Unknown types log an error and leave the sprite as it was.
		default:
			UnityEngine.Debug.LogError("No se esta considerando el icono: " + type);
			return;
		}
		
        typeIcon.spriteName = icon;
        typeIcon.MakePixelPerfect();
	}
}
