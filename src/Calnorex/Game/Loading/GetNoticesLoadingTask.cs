/*
 * Fetches notices during loading and requests a read for each marketing-popup notice not yet
 * processed, then enables the notice flag handler. Update sends the request and polls at each end
 * of frame until the callback sets done. A "conn" failure shows a popup whose button sets retry,
 * and the next poll reissues the request. Any other failure shows an error form whose button
 * reloads the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Applications;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Flags;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Services.Backend.Handlers;
using Calnorex.Game.Services.Commands;

namespace Calnorex.Game.Loading
{
	/// <summary>
	/// Get notices and process new ones.
	/// </summary>
	public class GetNoticesLoadingTask : BaseLoadingTask
	{
		#region Constructors
		public GetNoticesLoadingTask(float weight = 1.0f) : base(weight)
		{ }
		#endregion


		#region Protected properties overrides BaseLoadingTask
		public override bool RequiresContext
		{
			get { return true; }
		}
		#endregion


		#region Private properties
		[Inject] private IGameCommandService CommandService { get; set; }

		[Inject] private PopupManager PopupManager { get; set; }

		[Inject] private IApplicationManager ApplicationManager { get; set; }

		[Inject] private NoticeFlagHandler NoticeFlagHandler { get; set; }
		#endregion

		#region Other methods
		public override IEnumerator Update()
		{
			this.CommandService.GetNotices(this.GetNoticesCallback);

			// done is set only on success, so after either error popup the loop keeps polling, and
			// it resends only when retry has been set.
			while (!this.done)
			{
				if (this.retry)
				{
					this.retry = false;
					this.CommandService.GetNotices(this.GetNoticesCallback);
				}

				yield return new WaitForEndOfFrame();
			}

			// Reached only after a successful fetch, once ReadNotice has been called for the
			// qualifying notices.
			this.NoticeFlagHandler.Enabled = true;
		}

		protected void GetNoticesCallback(OperationResult result)
		{
			if (result.Success)
			{
				this.done = true;
				// A null list still counts as success; the task finishes with nothing to read.
				List<Notice> notices = result.Get<List<Notice>>("notices");
				if (notices != null)
				{
					foreach (Notice notice in notices)
					{
						//Process marketing notices. Flags Enabled asks for "Not Processed" flag, to avoid weird cases when we read them and request later
						if (notice.Type == NoticeType.GameMarketingPopup
							&& !notice.Flags.IsSet(NoticeFlag.Processed))
						{
							this.CommandService.ReadNotice(notice.Id);
						}
					}
				}
			}
			else
			{
				this.log.ErrorFormat("Get notices failed with error {0} : {1}", result.ErrorCode, result.ErrorMessage);

				// Only the "conn" error code takes the retryable path; every other code leads to a
				// reload.
				if (result.ErrorCode == "conn")
				{
					Action callback = () =>
					{
						// Only raises the flag; Update's loop clears it and calls GetNotices again
						// on its next pass.
						this.retry = true;
					};

					GenericConfirmationPopup popup = PopupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
					popup.SetMessageId(HttpUtil.HasInternet() ? "NoServer" : "NoConnection");
					popup.SetData(ConfirmationLayout.OneButton, callback);
					PopupManager.Show(popup, PopupShowOption.Over);
				}
				else
				{
					Action callback = this.ApplicationManager.ReloadApplication;

					ErrorFormPopup popup = PopupManager.Create<ErrorFormPopup>("ErrorFormPopup");
					popup.Setup(result.ErrorCode, result.ErrorMessage, callback);
					PopupManager.Show(popup, PopupShowOption.OnTop);
				}
			}
		}
		#endregion


		#region Private fields
		/// <summary>
		/// Written by GetNoticesCallback and read by Update; once true, the polling loop exits.
		/// </summary>
		private bool done;
		private bool retry;
		#endregion
	}
}
