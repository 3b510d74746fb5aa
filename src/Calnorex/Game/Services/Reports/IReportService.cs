/*
 * Exposes IReport entries through GetReports, with a separate HasReports check.
 */
using System.Collections.Generic;
using Calnorex.Game.Models.Reports;

namespace Calnorex.Game.Services.Reports
{
    public interface IReportService
    {
        bool HasReports();

        IEnumerable<IReport> GetReports();
    }
}
