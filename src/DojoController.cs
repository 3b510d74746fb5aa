/*
 * Trains units in a dojo by showing one avatar of the unit being produced at the "UnitHolder"
 * anchor. The avatar plays "Training" while production runs and "TrainingIdle" otherwise. It is
 * destroyed when a ready unit is collected, with a particle effect and a sound. The last card
 * index is kept in a static field shared by every dojo and reset to 0 when a dojo is removed.
 */
using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Sounds;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Effects;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Grids;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Users;
using UnityEngine;

public class DojoController : UnitsProducerController
{
    protected override string unitDoneMessageId { get { return "TroopDone"; } }
    
    private static int lastCardId = 0;

    private InterpretSoundEvent interpretSoundEvent;
    private EffectsManager effectsManager;
    private AvatarController producingUnit;

    /// <summary>
    /// Services are resolved before base.Init, so any override the base calls during its own
    /// initialization finds them already set.
    /// </summary>
    protected override void Init () {

        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent> ("interpretSoundEvent");
        effectsManager = Context.Instance.GetObject<EffectsManager> ("effectsManager");
        base.Init ();
    }

    protected override void StateReady()
    {
        if (fsm.FirstTimeInState())
        {
            ShowUnitsInProduction();
        }
        base.StateReady();
    }

    protected override void ReadyUnitCollected()
    {
        base.ReadyUnitCollected();
        effectsManager.SpawnSingleParticle("DragonCollect", viewController.GetAnchor(FX_ANCHOR), Vector3.zero, 0, true);
        interpretSoundEvent.NotifyEvent ("Select", "UnitProducer.Ready");
        RemoveUnitView();
    }

    protected void RemoveUnitView()
    {
        // The field is not cleared. Once Unity has destroyed the object, its overloaded == reports
        // the reference as null, so the next ProduceUnits builds a fresh avatar.
        Object.Destroy(producingUnit.gameObject);
    }

    protected override void ProduceUnits(int itemCode, int quantity ,bool fromInit)
    {
        // Only one avatar is created per dojo; later calls just switch its animation.
        if(producingUnit == null)
        {
            int level = unitFacade.GetUnitLevel(itemCode);
            Dictionary<string,string> parameters = new Dictionary<string,string>();
            parameters.Add("unitLevel", level.ToString());
            parameters.Add("teamId", Team.Blue.ToString());

            // The unit view is created at the dojo's tile, then moved under UnitHolder. Its local
            // position, rotation and scale are reset so it sits exactly on the anchor.
            Index2 location = new Index2(GetTilePosition().x,GetTilePosition().y);
            producingUnit = ItemViewFactory.CreateUnitViewByCode(itemCode,location,parameters) as AvatarController;
            producingUnit.transform.parent = viewController.GetAnchor("UnitHolder");
            producingUnit.transform.localPosition = Vector3.zero;
            producingUnit.transform.localRotation = Quaternion.identity;
            producingUnit.transform.localScale = Vector3.one;

            ActivateUnitCollider(producingUnit.gameObject);

            effectsManager.SpawnSingleParticle("Dojo_Spawn_Small",ItemsRootController.Instance.transform,producingUnit.GetPosition());
        }
        producingUnit.viewController.PlayAnimation(IsProducing ? "Training" : "TrainingIdle");
    }
    
    protected override void SetStoredCardIndex(int cardId)
    {
        lastCardId = cardId;
    }
    
    protected override int GetStoredCardIndex()
    {
        return lastCardId;
    }
    
    protected override void Removing()
    {
        lastCardId = 0;
        base.Removing();
    }

}
