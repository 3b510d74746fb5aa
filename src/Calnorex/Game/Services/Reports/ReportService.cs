using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Services.Notices;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Json;
using Calnorex.Game.Daos.Reports;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Reports;
using Calnorex.Game.Services.Maps;
using Calnorex.Game.Services.Units;
using Calnorex.Game.Settings.Maps;
using NoticeType = Calnorex.Game.Models.Notices.NoticeType;

namespace Calnorex.Game.Services.Reports
{
    /// <summary>
    /// The reports kept, then one for each of the server's notices of an arena defense whose
    /// rewards the player has not claimed and of a tournament reward he has not read, then one for
    /// each tower of the maps that fell and that the player has not read yet.
    /// </summary>
    public class ReportService : IReportService
    {
        protected IReportDao ReportDao { get; set; }

        protected IMapService MapService { get; set; }

        protected INoticeService NoticeService { get; set; }

        protected IUnitService UnitService { get; set; }

        public bool HasReports()
        {
            return GetReports().Any();
        }

        public IEnumerable<IReport> GetReports()
        {
            var reports = new List<IReport>(ReportDao.GetAll());
            // The notice of a defense holds its attacker as the arena's opponents come ("opponentDto").
            foreach (Notice notice in NoticeService.FindNotices((int)NoticeType.ArenaDefense).Where(notice => !notice.Flags.IsSet(NoticeFlag.Accepted)))
            {
                JSONObject opponent = JSONHelper.GetJSON((IDictionary)notice.Get<Dictionary<string, object>>("opponentDto"));
                reports.Add(new DefenseReport(notice.Id, JSONHelper.MapArenaPlayer(opponent, UnitService.GetEnemyCustomization)));
            }
            foreach (Notice notice in NoticeService.FindNotices((int)NoticeType.TournamentReward).Where(notice => !notice.Flags.IsSet(NoticeFlag.Processed)))
            {
                reports.Add(new TournamentReport(notice.Id));
            }
            foreach (MissionDefinition mission in SettingsModel.Instance.GetSettings<MapSettings>().GetMissions())
            {
                if (mission.Type.Defensible && MapService.IsTowerLost(mission.Code))
                {
                    reports.Add(new LostTowerReport(mission.Code));
                }
            }
            return reports;
        }
    }
}
