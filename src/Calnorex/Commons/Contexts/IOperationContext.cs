/*
 * Keyed bag of values plus a collection of operation flags. Values can be read raw or typed, and
 * Put also accepts a capable object directly.
 */
#region

using System.Collections.Generic;
using DObject = System.Object;

#endregion

namespace Calnorex.Commons.Contexts
{
    public interface IOperationContext
    {
        IEnumerable<string> Keys { get; }

        IEnumerable<OperationFlag> Flags { get; }

        bool ContainsKey(string key);

        DObject Get(string key);

        T Get<T>(string key);

        void Put(string key, DObject value);

        void Put(Models.Capabilities.ICapable capable);

        bool HasFlag(OperationFlag flag);

        void AddFlag(OperationFlag flag);
    }
}
