using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Rankings;

/// <summary>
/// Shows one hall-of-fame row. SetupData fills in the name, position and score and turns on one
/// numbered reward slot per reward. It loads the player's picture when a URL is given and then
/// refreshes the localized text. EnableView and DisableView only toggle the container.
/// </summary>
public class RankingHallSlotView : Actor
{
    private Dictionary<string, object> replaceObj;

    public RankingHallSlotView()
    {
    }

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    public GameObject container;

    public void EnableView()
    {
        this.container.SetActive(true);
    }

    public void DisableView()
    {
        this.container.SetActive(false);
    }

    public void SetupData(RankingUser user, IEnumerable<ItemInfo> rewards, string pictureUrl)
    {
        // A new dictionary for every call keeps the Add in SetupReward from meeting keys left over
        // from an earlier call.
        this.replaceObj = new Dictionary<string, object>();
        this.replaceObj["userName"] = user.Nickname;
        this.replaceObj["position"] = user.Position;
        this.replaceObj["battlePoints"] = user.Score;
        // Rewards are numbered from 1 to match the slot children and placeholders. For example,
        // the third reward fills slot3 and reward3.
        int i = 1;
        foreach (var reward in rewards)
        {
            SetupReward(i, reward);
            i++;
        }
        // With an empty URL, the picture loader is left untouched.
        if (!string.IsNullOrEmpty(pictureUrl))
        {
            var externalPict = this.container.GetComponentByName<ExternalPictureLoader>("PlayerPict");
            externalPict.SetURL(pictureUrl);
        }
        // The refresh comes after the rewards, so their rewardN keys are included.
        this.gameObject.GetComponent<LocaleFiller>().Refresh(replaceObj);
    }

    private void SetupReward(int idx, ItemInfo itemInfo)
    {
        // Reward slots are only switched on here. Slots with no reward keep whatever state the
        // prefab gives them.
        this.container.gameObject.GetGameObjectByName("slot" + idx).SetActive(true);
        UISprite sprite = this.container.gameObject.GetComponentByName<UISprite>("slot" + idx + "/iconHolder/icon");
        sprite.spriteName = itemInfo.iconName;
        sprite.MakePixelPerfect();
        this.replaceObj.Add("reward" + idx, itemInfo.quantity);
    }
}
