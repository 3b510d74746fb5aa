/*
 * Condition that is met when the configured character assignation manager has an available item
 * whose view has the anchor named in "anchorName". Accomplished gets the item id from the manager,
 * fetches its controller through ItemFacade and asks the view for the anchor. With no available
 * item the raw answer is false, before DoInvert is applied.
 */
using Calnorex.Commons.Injection;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Condition
{
	public class AvailableItemHasAnchorCondition : PausableCondition
	{
		public GameItemFacade ItemFacade{ protected get;set;}
		
		private CharacterAssignationManager characterAssignationManager;
		private string anchorName;
		
		public override void Initiate()
		{
			base.Initiate();
			Setup();
		}
		
		public override void Finalise()
		{
			base.Finalise();
		}
		
		public override bool Accomplished()
		{
			bool answer;
			if( characterAssignationManager.HasItemAvailable() )
			{
				int id = characterAssignationManager.GetItemAvailable();
				var itemCoord = (ItemController<GameItemFacade>)(object)ItemFacade.GetItemControllerById( id );
				answer = itemCoord.viewController.HasAnchor( anchorName ); 
			} else {
				answer = false;
			}

			return DoInvert(answer);
		}
		
		private void Setup()
		{
			if(characterAssignationManager==null)
			{
				string managerName = Properties["manager"].GetValue<string>();
				characterAssignationManager = Context.Instance.GetObject<CharacterAssignationManager>(managerName);
			}
			
			// The anchor name is read again on every Initiate, even when the manager is already
			// resolved.
			anchorName = Properties["anchorName"].GetValue<string>();
		}
	}
}
