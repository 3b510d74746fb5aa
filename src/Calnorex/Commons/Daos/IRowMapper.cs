/*
 * Turns the current row of a data reader into a value of type T.
 */
using System.Data.Common;

namespace Calnorex.Commons.Daos
{
    public interface IRowMapper<T>
    {
        T MapRow(DbDataReader reader);
    }
}
