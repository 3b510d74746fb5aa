using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Tutorials.Definitions;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;

namespace Calnorex.Commons.Services.Tutorials
{
	/// <summary>
	/// Hears every event of the game and tells which tutorials it opens: those whose lock opens
	/// with the event (found in the lock's context under EventKey), the highest priority first.
	/// Ignorable ones come as instant messages (instantMessageAvailable), the others as a
	/// tutorial (tutorialAvailable). While IgnoreEvents, as while a tutorial runs, nothing opens.
	/// </summary>
	public class TutorialService : ITutorialService
	{
		public const string EventKey = "event";

		protected ILockService LockService { get; set; }

		protected BasicEventManager BasicEventManager { get; set; }

		public bool IgnoreEvents { get; set; }

		public event EventHandler<TutorialServiceEventArgs> tutorialAvailable;

		public event EventHandler<TutorialServiceEventArgs> instantMessageAvailable;

		/// <summary>
		/// Listens to every event of the game.
		/// </summary>
		public void Init ()
		{
			Type baseType = typeof(BasicEventArgs);
			foreach (Type type in baseType.Assembly.GetTypes ()) {
				if (!type.IsAbstract && baseType.IsAssignableFrom (type)) {
					BasicEventManager.AddHandler<BasicEventArgs> (type, OnEvent, null);
				}
			}
		}

		public void OnEvent (object sender, BasicEventArgs args)
		{
			CheckPendingTutorials (args);
		}

		public List<TutorialDefinition> GetAvailableTutorials (BasicEventArgs eventArgs)
		{
			TutorialSettings settings = SettingsModel.Instance == null ? null : SettingsModel.Instance.GetSettings<TutorialSettings> ();
			if (settings == null) {
				return new List<TutorialDefinition> ();
			}
			var context = new BasicOperationContext ();
			context.Put (EventKey, eventArgs);
			return settings.GetTutorialDefinitions ().Where (definition => LockService.CheckLock (definition.Lock, context))
				.OrderByDescending (definition => definition.Priority).ToList ();
		}

		public void CheckPendingTutorials (BasicEventArgs eventArgs)
		{
			if (IgnoreEvents) {
				return;
			}
			List<TutorialDefinition> available = GetAvailableTutorials (eventArgs);
			List<TutorialDefinition> instantMessages = available.Where (definition => definition.Ignorable).ToList ();
			if (instantMessages.Count > 0 && instantMessageAvailable != null) {
				instantMessageAvailable (this, new TutorialServiceEventArgs (eventArgs, instantMessages));
			}
			if (available.Count > instantMessages.Count && tutorialAvailable != null) {
				tutorialAvailable (this, new TutorialServiceEventArgs (eventArgs, new List<TutorialDefinition> ()));
			}
		}
	}
}
