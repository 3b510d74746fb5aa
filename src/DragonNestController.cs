/*
 * Hatches dragons: production shows one egg under the egg anchor, chosen by the last digit of the
 * unit's item code. On the first frame in Ready, a coroutine plays a spawn effect, waits 1.5
 * seconds, and swaps the egg for a dragon avatar built from the state suffix's item code. The
 * coroutine then marks the reward as collectable. An activate trigger is honored only while
 * readyToCollect is set. A successful "press" clears the flag, shows rewards, removes the egg and
 * dragon, and cancels the ready icon. All nests share the last card index through a static field.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Effects;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Grids;
using Calnorex.Game.Models.Units;

using UnityEngine;
using Calnorex.Commons.Facades.Results;

public class DragonNestController : UnitsProducerController
{
    protected override Vector3 CenterOffset {
	get{
		Vector3 offset = Vector3.zero;
		return offset;
	}
    }
    private const   string                           EGG_ANCHOR  = "eggAnchor";

    private static int lastCardId;

    private bool                                     readyToCollect;
    private AvatarController rewardController;
    private EffectsManager effectsManager;

    private TaskStatus focusStatus;
    private TaskStatus effectStatus;

    protected override string unitDoneMessageId { get { return "DragonDone"; } }

    protected override void Init ()
    {

        effectsManager = Context.Instance.GetObject<EffectsManager> ("effectsManager");
        viewController.TestHasAnchors (EGG_ANCHOR);
        // The button type is switched to Incubate before base.Init runs.
        buttonActionType = ButtonType.Incubate;
        base.Init ();

    }

    protected override void ItemConfigured()
    {
        // The egg anchor starts hidden; SpawnDragonEgg makes it visible when an egg is placed.
        viewController.SetAnchorVisible(EGG_ANCHOR, false);
        base.ItemConfigured();
    }

    protected override void StateReady()
    {
        if (!isReadyForAction)
        {
            isReadyForAction = true;
            InteractionStrategy.StartReady();
        }
        // The ready icon appears only once the dragon can be collected, and only if none is
        // already shown.
        if (readyIcon == null && readyToCollect)
        {
            readyIcon = TaskManager.Execute(GetReadyTask(), TaskExecutionOption.None, TaskExecutionLoop.LateUpdate, worldSwitcher.CurrentWorldId);

        }
        if (fsm.GetTrigger("activate") && readyToCollect)
        {
            InteractResult result = Facade.TryInteract(Id, "press");
            if (result.Success)
            {
                readyToCollect = false;
                ActivateSuccesfull(result.Rewards);
                if (readyIcon != null)
                {
                    readyIcon.Cancel();
                    readyIcon = null;
                }
            }
        }
        if (fsm.FirstTimeInState())
        {
            CreateRewardView();
        }
    }

    private void ActivateSuccesfull(IEnumerable<ITradeValue> tradeValues)
    {
        ShowRewards(tradeValues);
        RemoveRewardView();

        EffectsManager ef = Context.Instance.GetObject<EffectsManager>("effectsManager");
        effectStatus = ef.SpawnSingleParticle("DragonCollect", viewController.GetAnchor(FX_ANCHOR), Vector3.zero, 0, true );

        InterpretSoundEvent interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        interpretSoundEvent.NotifyEvent("FX", "UnitProducer.Training");
    }

    protected override void ProduceUnits(int itemCode, int quantity ,bool fromInit)
    {
        // One egg: the first frame of Producing asks again for the one the card's apply laid.
        if (viewController.GetAnchor(EGG_ANCHOR).childCount == 0)
        {
            // The smoke effect is skipped when restoring from init, so reloading does not replay
            // the spawn.
            SpawnDragonEgg(!fromInit, itemCode);
        }
    }

    protected override void ShowUnitsInProductionComplete(int itemCode, bool fromInit)
    {
        // Sets readyToCollect directly, without waiting for the hatch coroutine.
        readyToCollect  = true;
    }

    protected void CreateRewardView()
    {


         StartCoroutine("RemoveEggAndSpawnDragon");
    }

    protected void RemoveRewardView()
    {
        // Stopping all coroutines cancels a pending RemoveEggAndSpawnDragon, so no dragon is
        // created after the reward has been taken.
        StopAllCoroutines();
        RemoveDragonEgg();
        if (rewardController != null)
        {
            Destroy(rewardController.gameObject);
        }
    }

    private void SpawnDragonEgg(bool showFx,int itemCode)
    {
        // The last digit of the item code selects the egg variant. For example, 5103 gives suffix
        // "3", prefab "GamePrefabs/Buildings/dragonEgg3" and glow particle "dragonEgg3_Glow".
        string loadSuffix = itemCode.ToString().Substring(itemCode.ToString().Length-1);
        GameObject egg = Object.Instantiate( AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Buildings/dragonEgg" + loadSuffix)) as GameObject;
        egg.transform.parent = viewController.GetAnchor (EGG_ANCHOR).transform;
        egg.transform.localScale = Vector3.one;
        egg.transform.localPosition = Vector3.zero;
        ActivateUnitCollider(egg);

        viewController.SetAnchorVisible (EGG_ANCHOR, true);
        if(showFx)
        {
            effectsManager.SpawnParticlesEffect ("SpawnSmoke", viewController.GetAnchor (EGG_ANCHOR), viewController.Center, viewController.Size, 2, 0, 2);
        }

        effectsManager.SpawnSingleParticle("dragonEgg"+loadSuffix + "_Glow",egg.transform,false);
    }



    private IEnumerator RemoveEggAndSpawnDragon()
    {

        effectsManager.SpawnSingleParticle ("DragonSpawnFx", viewController.GetAnchor (FX_ANCHOR));

        // After the wait, the egg is replaced by the dragon and collection is enabled, followed by
        // the birth sound.
        yield return new WaitForSeconds (1.5f);


        RemoveDragonEgg ();
        CreateDragonView ();
        readyToCollect = true;

        Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent").NotifyEvent("FX","DragonBirth");
    }

    private void CreateDragonView()
    {
        string actualState = string.Empty;
        // The item code is the current state's suffix, and int.Parse throws unless that suffix is
        // a plain integer.
        ItemStates.TryGetStateSufix(CurrentStateName , out actualState);       
        int itemCode = int.Parse(actualState);

        Dictionary<string,string> parameters = new Dictionary<string,string>();
        int level = Context.Instance.GetObject<UnitFacade>("unitFacade").GetUnitLevel(itemCode);
        parameters.Add("unitLevel", level.ToString());
        
        Index2 location = new Index2(GetTilePosition().x,GetTilePosition().y);
        rewardController = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory").CreateUnitViewByCode(itemCode,location,parameters) as AvatarController;
        // The dragon sits under the unit anchor with an identity local transform. Only unitLevel
        // is passed as a view parameter.
        rewardController.transform.parent = viewController.GetAnchor(UNIT_ANCHOR);
        rewardController.transform.localScale = Vector3.one;        
        rewardController.transform.localPosition = Vector3.zero;
        rewardController.transform.localRotation = Quaternion.identity;

        ActivateUnitCollider(rewardController.gameObject);
    }


    private void RemoveDragonEgg()
    {
        UnityUtils.DestroyChildren (viewController.GetAnchor (EGG_ANCHOR));
        viewController.SetAnchorVisible (EGG_ANCHOR, false);
    }

    /// <summary>
    /// The field is static, so every nest reads and writes the same card index for the app's
    /// lifetime.
    /// </summary>
    protected override void SetStoredCardIndex(int cardId)
    {
        lastCardId = cardId;
    }
    
    protected override int GetStoredCardIndex()
    {
        return lastCardId;
    }
}
