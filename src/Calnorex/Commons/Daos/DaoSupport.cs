using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Reflection;
using log4net;
using UnityEngine;
using Community.CsharpSqlite.SQLiteClient;
using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Daos
{
    /// <summary>
    /// Runs the statements of the SQLite DAOs on the game's database file, kept under the
    /// player's data folder. Statements bind their values by place, one parameter a ? mark.
    /// </summary>
    public class DaoSupport
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The version each DAO's tables were last upgraded to, by DAO class.
        /// </summary>
        private const string CreateVersionsSql = "create table if not exists dao_version (dao text primary key, version integer)";
        private const string SelectVersionSql = "select version from dao_version where dao = ?";
        private const string SaveVersionSql = "insert or replace into dao_version (dao, version) values (?, ?)";

        private SqliteConnection connection;

        public DaoSupport()
        {
            DatabaseName = "game.db";
        }

        /// <summary>
        /// The file name of the database under Application.persistentDataPath.
        /// </summary>
        public string DatabaseName { get; set; }

        public string DatabasePath
        {
            get { return Path.Combine(Application.persistentDataPath, DatabaseName); }
        }

        /// <summary>
        /// Opened on first use; the file is made when it does not exist.
        /// </summary>
        protected SqliteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    log.InfoFormat("Open database {0}", DatabasePath);
                    connection = new SqliteConnection("Data Source=" + DatabasePath);
                    connection.Open();
                    Execute(CreateVersionsSql);
                }
                return connection;
            }
        }

        #region Schema

        /// <summary>
        /// Brings the tables of a DAO up to ProfileSettings.DatabaseVersion: the DAO gets the
        /// version its tables have (0 when it never made them) and runs its upgrade statements.
        /// </summary>
        public void Upgrade(ISQLiteDao dao)
        {
            SqliteParameter name = new SqliteParameter("dao", dao.GetType().FullName);
            int? oldVersion = QueryForNullableInt(SelectVersionSql, name);
            if (oldVersion.HasValue && oldVersion.Value >= ProfileSettings.DatabaseVersion)
            {
                return;
            }
            log.InfoFormat("Upgrade tables of {0} from version {1}", dao.GetType().Name, oldVersion ?? 0);
            dao.UpgradeTable(oldVersion ?? 0);
            Insert(SaveVersionSql, new SqliteParameter("dao", dao.GetType().FullName), new SqliteParameter("version", ProfileSettings.DatabaseVersion));
        }

        /// <summary>
        /// Closes the file; the next statement opens it again.
        /// </summary>
        public void Close()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        #endregion

        #region Queries

        public int? QueryForNullableInt(string sql, params SqliteParameter[] parameters)
        {
            using (SqliteCommand command = CreateCommand(sql, parameters))
            {
                object value = command.ExecuteScalar();
                return value == null || value is System.DBNull ? (int?)null : System.Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// The first row mapped, or the default of T when there is none.
        /// </summary>
        public T QueryForObject<T>(IRowMapper<T> rowMapper, string sql, params SqliteParameter[] parameters)
        {
            using (SqliteCommand command = CreateCommand(sql, parameters))
            using (DbDataReader reader = command.ExecuteReader())
            {
                return reader.Read() ? rowMapper.MapRow(reader) : default(T);
            }
        }

        public List<T> QueryForList<T>(IRowMapper<T> rowMapper, string sql, params SqliteParameter[] parameters)
        {
            List<T> list = new List<T>();
            using (SqliteCommand command = CreateCommand(sql, parameters))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    list.Add(rowMapper.MapRow(reader));
                }
            }
            return list;
        }

        /// <summary>
        /// Each row mapped, keyed by the text of its column keyColumn.
        /// </summary>
        public Dictionary<string, T> QueryForDictionary<T>(IRowMapper<T> rowMapper, int keyColumn, string sql, params SqliteParameter[] parameters)
        {
            Dictionary<string, T> dictionary = new Dictionary<string, T>();
            using (SqliteCommand command = CreateCommand(sql, parameters))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    dictionary[reader.GetValue(keyColumn).ToString()] = rowMapper.MapRow(reader);
                }
            }
            return dictionary;
        }

        #endregion

        #region Commands

        /// <summary>
        /// The number of rows inserted.
        /// </summary>
        public int Insert(string sql, params SqliteParameter[] parameters)
        {
            return Execute(sql, parameters);
        }

        /// <summary>
        /// The number of rows changed.
        /// </summary>
        public int Update(string sql, params SqliteParameter[] parameters)
        {
            return Execute(sql, parameters);
        }

        /// <summary>
        /// The number of rows deleted.
        /// </summary>
        public int Delete(string sql, params SqliteParameter[] parameters)
        {
            return Execute(sql, parameters);
        }

        public int Execute(string sql, params SqliteParameter[] parameters)
        {
            using (SqliteCommand command = CreateCommand(sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        #endregion

        private SqliteCommand CreateCommand(string sql, SqliteParameter[] parameters)
        {
            SqliteCommand command = Connection.CreateCommand();
            command.CommandText = sql;
            foreach (SqliteParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
