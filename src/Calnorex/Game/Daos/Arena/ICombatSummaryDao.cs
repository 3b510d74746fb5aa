/*
 * Stores CombatSummary records: read all, insert one, delete all.
 */
using Calnorex.Game.Models.Arena;
using System.Collections.Generic;

namespace Calnorex.Game.Daos.Arena
{
	public interface ICombatSummaryDao
	{
		IList<CombatSummary> GetAll ();

		void Insert (CombatSummary combatSummary);

		void DeleteAll ();
	}
}
