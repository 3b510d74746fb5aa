using System.Collections.Generic;

namespace Calnorex.Commons.Daos
{
    /// <summary>
    /// Base of the DAOs kept in the SQLite database. The first use of DaoSupport brings the
    /// DAO's tables up to the database version; the DAO may keep what it read in cache.
    /// </summary>
    public abstract class SQLiteDao<T> : ISQLiteDao, ICacheControl
    {
        protected T cache;

        private DaoSupport daoSupport;
        private bool upgraded;

        [Inject]
        public DaoSupport DaoSupport
        {
            get
            {
                if (!upgraded && daoSupport != null)
                {
                    upgraded = true;
                    daoSupport.Upgrade(this);
                }
                return daoSupport;
            }
            set
            {
                daoSupport = value;
                upgraded = false;
            }
        }

        /// <summary>
        /// The statements that take the DAO's tables from oldVersion to the current one.
        /// </summary>
        protected abstract IEnumerable<string> GetUpgradeSqls(int oldVersion);

        public void UpgradeTable(int oldVersion)
        {
            foreach (string sql in GetUpgradeSqls(oldVersion))
            {
                daoSupport.Execute(sql);
            }
        }

        public virtual void ClearCache()
        {
            cache = default(T);
        }
    }
}
