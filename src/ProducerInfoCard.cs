/*
 * Describes a producer building on the shared BuildingInfoCard prefab. It adds a reward name and
 * quantity, which only this class or subclasses can set, to the base card's localization values.
 */
using System.Collections.Generic;

public class ProducerInfoCard : BuildingInfoCard
{
    public ProducerInfoCard()
    {
    }

    public override string ViewPrefab
    {
        get
        {
            return "Popups/BuildingInfoCard";
        }
    }

    public string RewardName
    {
        get;
        protected set;
    }

    public int RewardQuantity
    {
        get;
        protected set;
    }

    public override Dictionary<string, object> GetLocReplaceObject()
    {
        Dictionary<string, object> replaceObj = base.GetLocReplaceObject();

        // infoId is set through the indexer because it may already exist in the base values. The
        // two Add calls throw if the base already has those keys.
        replaceObj["infoId"] = "Producer";
        replaceObj.Add("rewardName", this.RewardName);
        replaceObj.Add("quantity", this.RewardQuantity);
        return replaceObj;
    }
}
