/*
 * Completes a pending authentication through the injected facade and polls the result every frame
 * until it is done. It then logs either the returned data or the error code and message.
 */
using System.Collections;

using UnityEngine;

using Calnorex.Commons.Facades.Authentication;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Game.Loading
{
    public class PendingLoginLoadingTask : BaseLoadingTask
	{
		#region Constructors

		public PendingLoginLoadingTask(float weight = 1) : base(weight) { }

		#endregion

		#region Implement ILoadingTask interface

		public override bool RequiresContext
		{
			get { return true; }
		}

		#endregion

		#region Internal methods

		[Inject]
        protected AuthenticationFacade AuthenticationFacade { get; set; }

		public override IEnumerator Update ()
		{
			var result = this.AuthenticationFacade.CompleteAuthentication();
			// yield return null resumes the coroutine once per frame. There is no timeout, so the
			// task stays here until the result reports IsDone.
			while (!result.IsDone)
			{
				yield return null;
			}

			// A failure is only logged, and the task still ends normally.
			if(result.Success)
			{
				log.InfoFormat("Pending authentication done: {0}", result.Data);
			}
			else
			{
				log.ErrorFormat("Pending authentication failed with error: {0} - {1}", result.ErrorCode, result.ErrorMessage);
			}
		}

		#endregion

	}
}
