/*
 * Entering first tries an "upgrade" interaction on this item; only when that fails does control
 * pass to the arena facade's Enter, and a success instead fires the state machine's "enter"
 * trigger. Text replacements supply the type and the item's view name.
 */
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Arena;

 using System.Collections.Generic;
 using Calnorex.Commons.Utils.Resolver;
 using Calnorex.Game.Alerts;
 public class LockedArenaController : UpComingItemController
{
     protected override void Init()
     {
         base.Init();

         // Looked up after base.Init; Enter needs it set before its failure branch can run.
         ArenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
     }

     public override void Enter()
     {
         var result = Facade.TryInteract(Id, "upgrade");

         if (!result.Success)
             ArenaFacade.Enter();
         else
             fsm.SetTrigger("enter");
     }

     protected override Dictionary<string, object> GetReplaceObject()
     {
         var replaceObject = new Dictionary<string, object>();
         replaceObject.Add("type", "Arena");
         replaceObject.Add("itemName", Facade.GetViewDefinitionById(Id).Name);

         return replaceObject;
     }

     private ArenaFacade ArenaFacade { get; set; }
}
