/*
 * Condition that is met when the assignation manager named in the "manager" property has an item
 * available, with Invert applied. Initiate looks up that manager and subscribes to
 * AddedCandidateAssignableItem messages. A message triggers Change only when that same manager
 * sent it. Finalise removes the subscription.
 */
using Calnorex.Commons.Injection;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition
{
	public class AddedCandidateItemAvailableCondition : PausableCondition
	{
		public MessengerManager Messenger { private get; set; }

		private IBaseAssignationManager characterAssignationManager;
		
		public override void Initiate()
		{
			Setup();
			base.Initiate();
		}
		
		public override void Finalise()
		{
			base.Finalise();
			Messenger.UnsuscribeListener(MessageType.AddedCandidateAssignableItem, OnChangeAssignation);
		}

		public override bool Accomplished()
		{
			bool hasCandidates = characterAssignationManager.HasItemAvailable();
			return DoInvert(hasCandidates);
		}
		
		private void Setup()
		{
			// The manager is looked up only once, but SuscribeListener is still called on every
			// Initiate.
			if(characterAssignationManager==null)
			{
				string managerName = Properties["manager"].GetValue<string>();
				characterAssignationManager = Context.Instance.GetObject<IBaseAssignationManager>(managerName);
			}
			Messenger.SuscribeListener(MessageType.AddedCandidateAssignableItem,OnChangeAssignation);
		}

		private void OnChangeAssignation(Calnorex.Game.Messenger.Message message)
		{
			if((object)characterAssignationManager == message.Sender)
			{
				Change();
			}
		}
	}
}
