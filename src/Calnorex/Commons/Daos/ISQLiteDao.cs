/*
 * Lets a table upgrade its schema, given the version it was at before.
 */
namespace Calnorex.Commons.Daos
{
    public interface ISQLiteDao
    {
        void UpgradeTable(int oldVersion);
    }
}
