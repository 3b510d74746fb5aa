/*
 * Begin, commit and roll back hooks for a transactional unit of work.
 */
namespace Calnorex.Commons.Transactions
{
	public interface ITransactional
	{
		void BeginTransaction();

		void Commit();

		void Rollback();
	}
}
