/*
 * Fills a reward view under the target with an item's info and writes the item's quantity into a
 * label found by name, all in one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Game.Tasks.Items
{
    public class SetRewardViewInfoSubTask : AbstractSubTask
    {
        public SetRewardViewInfoSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            var targetObj = GetParameterValue<object>("target");
            var itemInfo = GetParameterValue<ItemInfo>("itemInfo");
            var quantityLabelName = TryGetParameterValue("quantityLabelName", "Quantity");

            Transform target = null;

            // The target may be a GameObject, a Component or a Transform. Any other value leaves
            // target null, and the subtask then changes nothing.
            if (targetObj is GameObject)
            {
                target = (targetObj as GameObject).transform;
            }
            else if (targetObj is Component)
            {
                target = (targetObj as Component).transform;
            }
            else if (targetObj is Transform)
            {
                target = (targetObj as Transform);
            }

            if (target != null)
            {
                // A RewardViewController must exist under the target; only the quantity label may
                // be absent.
                var rewardView = target.GetComponentInChildren<RewardViewController>();
                rewardView.SetInfo(itemInfo);

                // quantityLabelName defaults to "Quantity". When no matching object, or no UILabel
                // under it, is found, the quantity is skipped without error.
                var quantityGO = UnityUtils.FindGameObjectContaining(target.gameObject, quantityLabelName);
                if (quantityGO != null)
                {
                    var quantityLabel = quantityGO.GetComponentInChildren<UILabel>();
                    if (quantityLabel != null)
                    {
                        quantityLabel.text = itemInfo.quantity.ToString();
                    }
                }
            }


            yield return null;
        }
    }
}
