/*
 * Versioned buffer of deferred messages, read in batches with Get and dropped with Remove; the
 * nullable ReadSize may have no value.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Backend.Messages.Buffers
{
    public interface IMessageBuffer
    {
        Version Version { get; }

        int Count { get; }

        int? ReadSize { get; }

        void Clear();

        void Add(IDeferredMessage message);

        IEnumerable<IDeferredMessage> Get(int amount);

        void Remove(int amount);
    }
}
