/*
 * Condition that is met when the configured character assignation manager has an available item
 * carrying the view tag from the "tag" property, checked through ItemFacade.HasViewTag. Setup
 * resolves the manager once and reads the tag on every Initiate. No available item gives a raw
 * false, which Invert turns into true.
 */
using Calnorex.Commons.Injection;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Condition
{
	public class AvailableItemHasTagCondition : PausableCondition
	{
		public GameItemFacade ItemFacade{ protected get;set;}
		
		private CharacterAssignationManager characterAssignationManager;
		private string tag;
		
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
				answer = ItemFacade.HasViewTag( id, tag ); 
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
			tag = Properties["tag"].GetValue<string>();
		}
	}
}
