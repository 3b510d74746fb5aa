#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Links
{
    /// <summary>
    /// Capability of having a reference to itself.
    /// </summary>
    public interface ILinkable : ICapability
    {
        /// <summary>
        /// Returns all link names.
        /// </summary>
        IEnumerable<string> LinkNames { get; }

        /// <summary>
        /// Returns a list of id of the items linked to this link.
        /// </summary>
        /// <param name="linkName">links name</param>
        /// <returns>list of the items linked</returns>
        IList<string> GetReferences(string linkName);
    }
}
