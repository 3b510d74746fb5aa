/*
 * Stores reports: fetch all, add one, or delete them all.
 */
using System.Collections.Generic;
using Calnorex.Game.Models.Reports;

namespace Calnorex.Game.Daos.Reports
{
    public interface IReportDao
    {
        IList<IReport> GetAll();

        void Insert(IReport report);

        void DeleteAll();
    }
}
