// Stands in for csharp-sqlite's ADO client command (Community.CsharpSqlite.SQLiteClient); hands on to Microsoft.Data.Sqlite.
using System.Data;
using System.Text;

namespace Community.CsharpSqlite.SQLiteClient
{
	/// <summary>
	/// A statement on a connection. Where its text uses bare ? marks, the parameters bind by
	/// place, the first parameter to the first mark.
	/// </summary>
	public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
	{
		public override Microsoft.Data.Sqlite.SqliteDataReader ExecuteReader(CommandBehavior behavior)
		{
			NumberPlaceholders();
			return base.ExecuteReader(behavior);
		}

		/// <summary>
		/// Turns each bare ? outside quotes into ?1, ?2, ... and names the parameters the same way, in order.
		/// </summary>
		private void NumberPlaceholders()
		{
			string sql = CommandText ?? string.Empty;
			StringBuilder numbered = new StringBuilder(sql.Length + 8);
			int count = 0;
			char quote = '\0';
			for (int i = 0; i < sql.Length; i++)
			{
				char c = sql[i];
				numbered.Append(c);
				if (quote != '\0')
				{
					if (c == quote)
					{
						quote = '\0';
					}
				}
				else if (c == '\'' || c == '"')
				{
					quote = c;
				}
				else if (c == '?' && (i + 1 == sql.Length || !char.IsDigit(sql[i + 1])))
				{
					numbered.Append(++count);
				}
			}
			if (count == 0)
			{
				return;
			}
			CommandText = numbered.ToString();
			for (int i = 0; i < Parameters.Count; i++)
			{
				Parameters[i].ParameterName = "?" + (i + 1);
			}
		}
	}
}
