using System.Collections.Generic;
using System.Linq;
using log4net;
using Calnorex.Commons.Events;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Models.Tutorials.Definitions;
using Calnorex.Commons.Services.Tutorials;
using Calnorex.Commons.Tasks;

namespace Calnorex.Commons.Facades.Tutorials
{
	/// <summary>
	/// Runs the tutorials the tutorial service finds, one at a time, each its task script with
	/// the event that opened it (parameter eventArgs). A tutorial's script marks it done by
	/// raising its counter; the counters below say how far the player got.
	/// </summary>
	public class TutorialFacade : BaseFacade
	{
		private static readonly ILog log = LogManager.GetLogger (typeof(TutorialFacade));

		public const int InitialTutorialCounter = 20;
		public const int FirstBattleCounter = 21;
		public const int ArenaTutorialCounter = 22;

		private TutorialDefinition current;

		protected ITutorialService TutorialService { get; set; }

		protected TaskConfiguredManager TaskConfiguredManager { get; set; }

		protected CounterFacade CounterFacade { get; set; }

		public bool IsExecutingTutorial {
			get { return current != null; }
		}

		/// <summary>
		/// Empty when no tutorial runs.
		/// </summary>
		public string GetCurrentTutorialName ()
		{
			return current != null ? current.Name : string.Empty;
		}

		public bool InitialTutorialCompleted ()
		{
			return CounterFacade.GetValue (InitialTutorialCounter) > 0;
		}

		public bool FirstBattleEnded ()
		{
			return CounterFacade.GetValue (FirstBattleCounter) > 0;
		}

		public bool ArenaTutorialCompleted ()
		{
			return CounterFacade.GetValue (ArenaTutorialCounter) > 0;
		}

		/// <summary>
		/// Runs the first tutorial that the event opens, unless one runs already; the tutorial
		/// service hears no events until it ends.
		/// </summary>
		public void ExecuteCurrentTutorial (BasicEventArgs args)
		{
			if (current != null) {
				return;
			}
			TutorialDefinition definition = TutorialService.GetAvailableTutorials (args).FirstOrDefault (tutorial => !tutorial.Ignorable);
			if (definition == null) {
				return;
			}
			log.InfoFormat ("Tutorial {0} starts", definition.Name);
			TaskStatus status = TaskConfiguredManager.Execute (definition.TaskName, new { eventArgs = args });
			if (status.Completed) {
				return;
			}
			current = definition;
			TutorialService.IgnoreEvents = true;
			status.EndCallbacks.Add (task => {
				log.InfoFormat ("Tutorial {0} ends", definition.Name);
				current = null;
				TutorialService.IgnoreEvents = false;
			});
		}

		public void ExecuteInstantMessages (BasicEventArgs args, List<TutorialDefinition> instantMessages)
		{
			foreach (TutorialDefinition message in instantMessages) {
				TaskConfiguredManager.Execute (message.TaskName, new { eventArgs = args });
			}
		}
	}
}
