/*
 * Condition that is met once a named task run by a given character has succeeded. Initiate
 * subscribes to StartedCharacterTask messages. When the configured character starts a task with
 * the configured name, the handler takes that task's status from the character, stops listening
 * for starts and registers EndTask, which fires Change when the task ends. Finalise removes both
 * hooks.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition
{
	public class CharacterCurrentTaskCompletedCondition : PausableCondition
	{
		public MessengerManager Messenger { private get; set; }
			
		private string taskName;
		private int controllerID;
		private TaskStatus status;	
		private CharacterActorController character;
		
		
		public override void Initiate()
		{
			Messenger.SuscribeListener(MessageType.StartedCharacterTask, OnTaskStarted);		
			Setup();
		}
		
		public override void Finalise()
		{
			Messenger.UnsuscribeListener(MessageType.StartedCharacterTask, OnTaskStarted);
			if(status!=null)
			{
				status.RemoveEndCallback(EndTask);
				status=null;
			}
		}
		
		public override bool Accomplished()
		{	
			// Before the task has started, status is null and the raw answer is false.
			bool answer = (status!=null && status.Succeeded);
			return DoInvert(answer);
		}

		public void EndTask(ITask task)
		{
			TaskContainer tc = (TaskContainer) task;
			if(status!=null)
			{
				status.RemoveEndCallback(EndTask);
				Change();
			}
		}
		
		private void OnTaskStarted(Calnorex.Game.Messenger.Message message)
		{
			TaskStatus statusSender = (TaskStatus) message.Data;
			TaskContainer tc = (TaskContainer) statusSender.GetTask();
			if(character.Equals(message.Sender) && tc.Name == taskName)
			{
				statusSender = character.GetStatus( taskName );
				if(statusSender!=null)
				{
					status = statusSender;
					Messenger.UnsuscribeListener(MessageType.StartedCharacterTask, OnTaskStarted);
					status.AddEndCallback(EndTask);
				}
			}
			
		}

		private void Setup()
		{
			// Both properties are read again only when the character is missing or the task name
			// is empty.
			if(character==null || string.IsNullOrEmpty(taskName) )
			{
				character = Properties["character"].GetValue<CharacterActorController>();
				taskName = Properties["taskName"].GetValue<string>();
			}
		}
		
	}
}
