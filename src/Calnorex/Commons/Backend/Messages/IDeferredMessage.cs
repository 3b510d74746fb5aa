/*
 * A message that carries a last random value and check values, and converts to and from bytes for
 * a given major version.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Backend.Checks;

#endregion

namespace Calnorex.Commons.Backend.Messages
{
    public interface IDeferredMessage : IMessage
    {
        int LastRandom { get; set; }

        Dictionary<string, object> CheckValues { get; set; }

        byte[] Serialize(int majorVersion);

        void Deserialize(byte[] bytes, int majorVersion);
    }
}
