// Stands in for csharp-sqlite's ADO client parameter (Community.CsharpSqlite.SQLiteClient); hands on to Microsoft.Data.Sqlite.
namespace Community.CsharpSqlite.SQLiteClient
{
	/// <summary>
	/// A named value for a statement; bound by name, or by its place when the statement uses bare ? marks.
	/// </summary>
	public class SqliteParameter : Microsoft.Data.Sqlite.SqliteParameter
	{
		public SqliteParameter(string name, object value) : base(name, value)
		{
		}
	}
}
