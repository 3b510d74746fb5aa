/*
 * Starts a session through the injected activity facade as one loading step that finishes in the
 * same frame.
 */
using System.Collections;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Incidents;
using Calnorex.Game.Facades.Activities;

namespace Calnorex.Game.Loading
{
    public class StartSessionLoadingTask : BaseLoadingTask
	{
		#region Constructors

		public StartSessionLoadingTask(float weight = 1) : base(weight) { }

		#endregion

		#region Implement ILoadingTask interface

		public override bool RequiresContext
		{
			get { return true; }
		}

		#endregion

		#region Internal methods

		[Inject]
        protected ActivityFacade ActivityFacade { get; set; }

		public override IEnumerator Update ()
		{
			// The call is synchronous and nothing is awaited or checked, so the task completes as
			// soon as StartSession returns.
			this.ActivityFacade.StartSession();

			yield break;
		}

		#endregion
	}
}
