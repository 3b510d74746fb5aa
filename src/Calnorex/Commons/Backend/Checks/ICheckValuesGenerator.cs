#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Backend.Checks
{
    /// <summary>
    /// Defines an interface that it's intended to be
    /// used when bundling values of checks to a command.
    /// </summary>
    /// <seealso cref="ChecksParser"/>
    public interface ICheckValuesGenerator
    {
        /// <summary>
        /// The returned dictionary has the same type as IDeferredMessage.CheckValues.
        /// </summary>
        Dictionary<string, object> Generate();
    }
}
