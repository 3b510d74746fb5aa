/*
 * Item controller whose Enter logs and immediately presses the item through the facade, with a
 * fixed camera zoom target of 1.
 */
using UnityEngine;

using Calnorex.Game.Facades.Items;

using Calnorex.Commons.Contexts;

public class CheatItemController : ItemController<GameItemFacade>
{
    public override void Enter()
    {
        base.Enter();
        Debug.Log("Interact on cheat");
        Facade.TryInteract(Id, Trigger.press);
    }
    
    public override float GetTargetZoom()
    {
        return 1.0f;
    }
}
