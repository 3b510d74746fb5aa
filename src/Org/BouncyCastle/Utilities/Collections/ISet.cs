#region

using System.Collections;

#endregion

namespace Org.BouncyCastle.Utilities.Collections
{
    /// <summary>
    /// Non-generic set over objects that extends ICollection with add, remove, bulk add and bulk
    /// remove, plus containment, emptiness, fixed-size and read-only queries.
    /// </summary>
    public interface ISet : ICollection, IEnumerable
    {
        void Add(object o);

        void AddAll(IEnumerable e);

        void Clear();

        bool Contains(object o);

        bool IsEmpty { get; }

        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        void Remove(object o);

        void RemoveAll(IEnumerable e);
    }
}
