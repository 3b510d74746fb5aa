using System.Collections.Generic;

namespace Calnorex.Commons.Daos
{
    /// <summary>
    /// A list kept in memory, in the order its elements were inserted.
    /// </summary>
    public abstract class ListCacheDao<T> : ICacheControl
    {
        protected List<T> list = new List<T>();

        /// <summary>
        /// The list itself, not a copy.
        /// </summary>
        public IList<T> GetAll()
        {
            return list;
        }

        public void Insert(T value)
        {
            list.Add(value);
        }

        public void DeleteAll()
        {
            list.Clear();
        }

        public virtual void ClearCache()
        {
            list.Clear();
        }
    }
}
