// Stands in for csharp-sqlite's ADO client connection (Community.CsharpSqlite.SQLiteClient); hands on to Microsoft.Data.Sqlite.
namespace Community.CsharpSqlite.SQLiteClient
{
	/// <summary>
	/// A connection to a database file, named by a "Data Source=PATH" connection string.
	/// Its commands bind bare ? marks by place, as the ADO client did.
	/// </summary>
	public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
	{
		public SqliteConnection(string connectionString) : base(connectionString)
		{
		}

		public override SqliteCommand CreateCommand()
		{
			return new SqliteCommand { Connection = this, CommandTimeout = DefaultTimeout, Transaction = Transaction };
		}
	}
}
