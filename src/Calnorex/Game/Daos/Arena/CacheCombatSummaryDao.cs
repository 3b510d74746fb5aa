/*
 * Exposes the list cache's GetAll, Insert and DeleteAll through the combat summary DAO interface
 * by forwarding each explicit interface member to the base.
 */
using System.Collections.Generic;
using Calnorex.Commons.Daos;
using Calnorex.Game.Models.Arena;

namespace Calnorex.Game.Daos.Arena
{
	public class CacheCombatSummaryDao : ListCacheDao<CombatSummary>, ICombatSummaryDao
	{
		IList<CombatSummary> ICombatSummaryDao.GetAll()
		{
			return GetAll();
		}

		void ICombatSummaryDao.Insert(CombatSummary combatSummary)
		{
			Insert(combatSummary);
		}

		void ICombatSummaryDao.DeleteAll()
		{
			DeleteAll();
		}
	}
}
