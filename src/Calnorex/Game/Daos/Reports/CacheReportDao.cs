/*
 * Exposes the inherited list cache of reports through IReportDao by forwarding each interface call
 * to the base method.
 */
using System.Collections.Generic;
using Calnorex.Commons.Daos;
using Calnorex.Game.Models.Reports;

namespace Calnorex.Game.Daos.Reports {
   public class CacheReportDao : ListCacheDao<IReport>, IReportDao {
      
      /// <summary>
      /// These are explicit interface members, so the unqualified calls resolve to the inherited
      /// ListCacheDao methods, not back to themselves.
      /// </summary>
      IList<IReport> IReportDao.GetAll() {
         return GetAll();
      }
      
      void IReportDao.Insert(IReport report) {
         Insert(report);
      }

      void IReportDao.DeleteAll() {
         DeleteAll();
      }
   }
}
