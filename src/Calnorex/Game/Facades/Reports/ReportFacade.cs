/*
 * Turns backend notices into reports the player can view and dismiss. GetReports asks
 * CommandService for notices; the callback reads each unprocessed tower-defense notice, then fills
 * the result from ReportService. Discard maps each report kind to the backend call that removes
 * it.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Reports;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.Reports;
using Calnorex.Game.Settings.Maps;
using Calnorex.Commons.Models.Flags;

namespace Calnorex.Game.Facades.Reports
{
    public class ReportFacade : BaseFacade
    {
        [Inject]
        private IReportService ReportService { get; set; }

        [Inject]
        private IGameCommandService CommandService { get; set; }

        public bool HasReadyReports()
        {
            return this.ReportService.HasReports();
        }

        /// <summary>
        /// Returns immediately; GetNoticesCallback completes the result later.
        /// </summary>
        public AsyncResult<IEnumerable<IReport>> GetReports()
        {
            var reportsResult = new AsyncResult<IEnumerable<IReport>>();
            this.CommandService.GetNotices(delegate(OperationResult noticesResult)
            {
                this.GetNoticesCallback(noticesResult, reportsResult);
            });
            return reportsResult;
        }

        protected void GetNoticesCallback(OperationResult noticesResult, AsyncResult<IEnumerable<IReport>> reportsResult)
        {
            if (noticesResult.Success)
            {
                List<Notice> notices = noticesResult.Get<List<Notice>>("notices");
                if (notices != null)
                {
                    foreach (Notice notice in notices)
                    {
                        // Only tower-defense notices not yet flagged Processed are read, with
                        // rewards left unclaimed. The results of these reads are not checked.
                        if (notice.Type == (int)NoticeType.TOWER_DEFENSE &&
                            !notice.Flags.IsSet(NoticeFlag.Processed))
                        {
                            this.CommandService.ReadNotice(notice.Id, false);
                        }
                    }
                }
                // Runs on success even when the "notices" entry is null, so reports already held
                // by ReportService are still returned.
                reportsResult.FillData(this.ReportService.GetReports());
            }
            else
            {
                // A failed notice fetch fails the report result with the backend's code and
                // message, and logs both.
                reportsResult.SetError(noticesResult.ErrorCode, noticesResult.ErrorMessage);
                this.log.ErrorFormat("Get notices failed with error {0} : {1}",
                    noticesResult.ErrorCode, noticesResult.ErrorMessage);
            }
        }

        /// <summary>
        /// Tournament reports are read without claiming rewards and defense reports are read with
        /// claiming. Lost-tower reports trigger a "lose" interaction on the item of the mission
        /// found by the tower code.
        /// </summary>
        public OperationResult Discard(IReport report)
        {
            if (report is TournamentReport)
            {
                long noticeId = ((TournamentReport)report).NoticeId;
                return this.CommandService.ReadNotice(noticeId, claimRewards: false);
            }
            if (report is DefenseReport)
            {
                long noticeId = ((DefenseReport)report).NoticeId;
                return this.CommandService.ReadNotice(noticeId, claimRewards: true);
            }
            if (report is LostTowerReport)
            {
                var towerCode = ((LostTowerReport)report).TowerCode;
                var mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();
                MissionDefinition tower = mapSettings.GetMission(towerCode);
                return this.CommandService.ItemInteract(tower.ItemId, "lose", new OperationFlag[0]);
            }
            // Any other report type fails with code "support" and the type's name.
            return new OperationResult("support", "Unknown report type " + report.GetType().Name);
        }
    }
}
