namespace Calnorex.Commons.Daos
{
    /// <summary>
    /// One object kept in memory; inserting another replaces it.
    /// </summary>
    public abstract class ObjectCacheDao<T> : ICacheControl
    {
        protected T value;

        /// <summary>
        /// The default of T until an object is inserted.
        /// </summary>
        public T Get()
        {
            return value;
        }

        public void Insert(T value)
        {
            this.value = value;
        }

        public virtual void ClearCache()
        {
            value = default(T);
        }
    }
}
