/*
 * Copies the given tags into a HashSet, so duplicates collapse and HasTag is an exact,
 * case-sensitive lookup. A null sequence throws in the constructor.
 */
#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Items
{
    /// <summary>
    /// The tags of an item definition (item settings, "taggable").
    /// </summary>
    public class Taggable : ITaggable
    {
        public Taggable(IEnumerable<string> tags)
        {
            Tags = new HashSet<string>(tags);
        }

        public string Name
        {
            get { return "taggable"; }
        }

        public HashSet<string> Tags { get; private set; }

        public bool HasTag(string tag)
        {
            return Tags.Contains(tag);
        }
    }
}
