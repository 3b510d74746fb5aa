/*
 * Runs a producer that repeats an on-motion animation every 60 seconds while producing and stops
 * it once ready. Collecting plays one of two pay animations chosen at random. The upgrade state
 * follows the facade's "marketpurchase" action state, and OnUpgrade is left empty.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Randoms;
using UnityEngine;

public class FountainController : ProducerController
{
    protected TaskConfiguredManager TaskConfiguredManager { get; set; }

    public override bool InUpgradeState { get { return Facade.HasActionState(Id, "marketpurchase"); } }

    public override Dictionary<string, object> LocReplaceObj
    {
        get
        {
            var dict = CreateInfoCard().GetLocReplaceObject();
            dict["infoId"] = "Description";
            return dict;
        }
    }


    protected override void StateProducing()
    {
        if (fsm.FirstTimeInState())
        {
            // Stops any earlier loop so re-entering Producing never runs two motion loops.
            StopAllCoroutines();
            StartCoroutine("OnMovingAnimation");
        }

        base.StateProducing();
    }

    protected override void StateReady()
    {

        base.StateReady();

        if (fsm.FirstTimeInState())
        {
            StopAllCoroutines();
        }

        if (fsm.GetTrigger("activate"))
        {
        }
    }

    protected override void ShowRewards(IEnumerable<ITradeValue> tradeValues)
    {
        base.ShowRewards(tradeValues);

        // Play onpay animation, onpay01 or onpay02
        float destination = Mathf.RoundToInt(RandomUtils.Default.Range01() + 1);
        TaskConfiguredManager.Execute("FountainCollect", new { animation = "OnPay0" + destination, viewController }, string.Empty);
    }

    private IEnumerator OnMovingAnimation()
    {
        yield return new WaitForSeconds(60);
        TaskConfiguredManager.Execute("FountainOnMoving", new { viewController }, string.Empty);
        // Restarts itself by name, so the string must match the method name; StopAllCoroutines in
        // StateReady ends the loop.
        StartCoroutine("OnMovingAnimation");
    }

    protected override void OnUpgrade()
    {/* do nothing */}

    protected override void Init()
    {
        base.Init();
    }
}
