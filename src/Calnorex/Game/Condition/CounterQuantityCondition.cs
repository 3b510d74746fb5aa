/*
 * Condition that is met when a CounterService counter value is greater than the number of
 * characters in a chosen character manager. The first read of Manager runs Setup. Setup loads the
 * counter code and the manager from properties and subscribes to character added and removed
 * messages. Messages from that manager trigger Change.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Counters;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition
{
	public class CounterQuantityCondition : PausableCondition
	{
		public GeneralCharacterManager GeneralManager{ private get; set;}
		public CounterService CounterService{ private get;set;}
		public MessengerManager Messenger{ private get; set; }
		private int counterCode;
		
		public CharacterManager Manager
		{ 
			private get
			{
				if(manager==null)
					Setup();
				return manager;
			}
	
			set{manager=value;}
		}
		private CharacterManager manager;

		public override bool Accomplished()
		{
			int quantity = Manager.characters.Count;
			int val = CounterService.GetValue(counterCode);
			
			// A counter of 5 with 3 characters gives true, while 3 with 3 gives false.
			bool answer = (val>quantity);
			return DoInvert(answer);
		}
		
		private void Setup()
		{
			counterCode = Properties["counterCode"].GetValue<int>();
			manager = GeneralManager.GetManager(Properties["manager"].GetValue<string>());
			Messenger.SuscribeListener(MessageType.AddedCharacter, OnVariesCharacterCount);
			Messenger.SuscribeListener(MessageType.RemovedCharacter, OnVariesCharacterCount);
		}
		
		private void OnVariesCharacterCount(Message message)
		{
			if(message.Sender == (object)manager)
			{
				Change();
			}
		}
	}
}
