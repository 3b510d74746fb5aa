#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Links
{
    /// <summary>
    /// The links of an item definition (item settings, "linkable"): references by link name.
    /// </summary>
    public class Linkable : ILinkable
    {
        private readonly Dictionary<string, List<string>> links = new Dictionary<string, List<string>>();

        public string Name
        {
            get { return "linkable"; }
        }

        public IEnumerable<string> LinkNames
        {
            get { return links.Keys; }
        }

        public void AddReference(string linkName, string reference)
        {
            List<string> references;
            if (!links.TryGetValue(linkName, out references))
            {
                references = new List<string>();
                links[linkName] = references;
            }
            references.Add(reference);
        }

        /// <summary>
        /// An empty list for a link name the item does not have.
        /// </summary>
        public IList<string> GetReferences(string linkName)
        {
            List<string> references;
            return links.TryGetValue(linkName, out references) ? references : new List<string>();
        }
    }
}
