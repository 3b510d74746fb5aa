#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Views.Definitions
{
    /// <summary>
    /// A kind of view (view settings, "viewType": building, unit, resource, ...): the resource
    /// folder its prefabs, textures and animators are found in, and its behaviour in each game
    /// mode.
    /// </summary>
    public class ViewTypeDefinition
    {
        private readonly Dictionary<string, ViewTypeStateDefinition> states;

        public ViewTypeDefinition(string name, string path, Dictionary<string, ViewTypeStateDefinition> states)
        {
            Name = name;
            Path = path ?? string.Empty;
            this.states = states ?? new Dictionary<string, ViewTypeStateDefinition>();
        }

        public string Name { get; private set; }

        /// <summary>
        /// The folder, ending with "/", e.g. "GamePrefabs/Buildings/".
        /// </summary>
        public string Path { get; private set; }

        public IDictionary<string, ViewTypeStateDefinition> States
        {
            get { return states; }
        }

        public bool HasState(string name)
        {
            return name != null && states.ContainsKey(name);
        }

        /// <summary>
        /// Null when the type has nothing for that game mode.
        /// </summary>
        public ViewTypeStateDefinition GetStateDefinition(string name)
        {
            ViewTypeStateDefinition state;
            return name != null && states.TryGetValue(name, out state) ? state : null;
        }
    }
}
