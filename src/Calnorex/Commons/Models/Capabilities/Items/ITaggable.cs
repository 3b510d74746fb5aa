#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Items
{
    /// <summary>
    /// Capability for attaching tags in a definition and consuming in runtime for filtering.
    /// </summary>
    public interface ITaggable : ICapability
    {
        /// <summary>
        /// Tags is a HashSet, so a duplicate tag collapses into one entry.
        /// </summary>
        HashSet<string> Tags { get; }

        bool HasTag(string tag);
    }
}
