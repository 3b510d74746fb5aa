/*
 * Keeps view definitions by integer code and view stat definitions by name, and builds a tag index
 * once at construction so views can be listed by tag. Lookups by tag or stat name use the
 * dictionary indexer and throw KeyNotFoundException for unknown keys, while a missing code throws
 * a general exception. The Has methods let callers check first.
 */
namespace Calnorex.Commons.Settings.Views
{
    using System.Collections.Generic;
    using Calnorex.Commons.Models.Views.Definitions;

    public class ViewSettings : ISettings
    {
        private Dictionary<int, ViewDefinition> definitions;

        private Dictionary<string, ViewStatDefinition> statDefinitions;

        private Dictionary<string, List<ViewDefinition>> defByTag;

        public ViewSettings(Dictionary<int, ViewDefinition> definitions, Dictionary<string, ViewStatDefinition> statDefinitions)
        {
            this.definitions = definitions;
            this.statDefinitions = statDefinitions;
            CreateTagIndex();
        }

        /// <summary>
        /// A view appears in the list of each of its tags. For view 1 tagged a and b and view 2
        /// tagged b, the index is a → [1] and b → [1, 2]. The index is not rebuilt later.
        /// </summary>
        private void CreateTagIndex()
        {
            defByTag = new Dictionary<string, List<ViewDefinition>>();
            foreach(ViewDefinition vd in definitions.Values)
            {
                foreach (string tag in vd.Tags)
                {
                    if (!defByTag.ContainsKey(tag))
                    {
                        defByTag[tag] = new List<ViewDefinition>();
                    }
                    defByTag[tag].Add(vd);
                }
            }
        }

        public IList<ViewDefinition> GetViewDefinitionsByTag(string tag)
        {
            return defByTag[tag];
        }
        
        public IEnumerable<ViewDefinition> GetViewDefinitions()
        {
            return definitions.Values;
        }

        public ViewStatDefinition GetViewStatDefinition(string Name) 
        {
            return statDefinitions[Name];
        }

        public ViewDefinition GetViewDefinition(int code)
        {
            ViewDefinition def;
            if (definitions.TryGetValue(code, out def))
            {
                return def;
            }

            throw new System.Exception("No view for code " + code);
        }

        public bool HasViewDefinition(int code)
        {
            return definitions.ContainsKey(code);
        }

        public bool HasViewStatDefinition(string name)
        {
            return statDefinitions.ContainsKey(name);
        }
    }
}
