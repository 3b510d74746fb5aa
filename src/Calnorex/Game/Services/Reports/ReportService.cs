using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Settings;
using Calnorex.Game.Daos.Reports;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Reports;
using Calnorex.Game.Services.Maps;
using Calnorex.Game.Settings.Maps;

namespace Calnorex.Game.Services.Reports
{
    /// <summary>
    /// The reports kept from the server's notices (arena defenses, tournaments), then one for each
    /// tower of the maps that fell and that the player has not read yet.
    /// </summary>
    public class ReportService : IReportService
    {
        protected IReportDao ReportDao { get; set; }

        protected IMapService MapService { get; set; }

        public bool HasReports()
        {
            return GetReports().Any();
        }

        public IEnumerable<IReport> GetReports()
        {
            var reports = new List<IReport>(ReportDao.GetAll());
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
