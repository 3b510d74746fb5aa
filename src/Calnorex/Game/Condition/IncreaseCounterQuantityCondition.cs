/*
 * Condition that counts increase and decrease events for one counter since Initiate. It is met
 * when that net count is greater than the number of characters in a chosen manager. Initiate reads
 * the counter code and hooks both counter events on BasicEventManager. Each matching event adjusts
 * the count and fires Change. The manager is resolved on the first read of Manager, which also
 * subscribes to character added and removed messages.
 */
using Calnorex.Commons.Events.Counters;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition
{
	public class IncreaseCounterQuantityCondition : PausableCondition
	{
		public GeneralCharacterManager GeneralManager{ private get; set;}
		public MessengerManager Messenger{ private get; set; }
		
		public BasicEventManager BasicEventManager{ private get; set; }
		
		private int counterCode;
		private int increment;
		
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
		
		public override void Initiate ()
		{
			base.Initiate ();
			counterCode = Properties["counterCode"].GetValue<int>();
			BasicEventManager.AddHandler<IncreaseCounterEventArgs>(OnIncreaseCounter);
			BasicEventManager.AddHandler<DecreaseCounterEventArgs>(OnDecreaseCounter);
		}

		public override void Finalise ()
		{
			base.Finalise ();
			// Resets the net count so that a later Initiate starts again from zero.
			increment = 0;
			BasicEventManager.RemoveHandler<IncreaseCounterEventArgs>(OnIncreaseCounter);
			BasicEventManager.RemoveHandler<DecreaseCounterEventArgs>(OnDecreaseCounter);
		}

		public override bool Accomplished()
		{
			int quantity = Manager.characters.Count;
			
			// Three increases and one decrease give 2, which beats a manager with one character
			// but not one with two.
			bool answer = (increment>quantity);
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

		private void OnIncreaseCounter(object sender, IncreaseCounterEventArgs e)
		{
			if(e.Counter.Definition.Code==counterCode)
			{
				increment ++;
				Change();
			}
		}

		private void OnDecreaseCounter(object sender, DecreaseCounterEventArgs e)
		{
			if(e.Counter.Definition.Code==counterCode)
			{
				increment --;
				Change();
			}
		}
	}
}
