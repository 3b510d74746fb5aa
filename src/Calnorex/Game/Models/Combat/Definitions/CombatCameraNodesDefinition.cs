/*
 * Holds the named combat camera nodes and a list of default center names; it returns null for
 * unknown node names and can pick a random default center.
 */
using System.Collections.Generic;
using Calnorex.Commons.Utils.Randoms;

namespace Calnorex.Game.Models.Combat.Definitions
{
    public class CombatCameraNodesDefinition
    {
        public CombatCameraNodesDefinition(List<string> defaultCenters, Dictionary<string, CombatCameraNodeDefinition> nodes)
        {
            this.DefaultCenters = defaultCenters;

            this.Nodes = nodes;
        }

        public List<string> DefaultCenters { get; private set; }
        public Dictionary<string, CombatCameraNodeDefinition> Nodes { get; private set; }

        public CombatCameraNode GetNode(string name)
        {
            if (Nodes.ContainsKey(name))
            {
                return Nodes[name].Node;
            }

            return null;
        }

        public string GetRandomDefaultCenter()
        {
            // Indexes with RandomUtils.Default.Range(0, Count), so DefaultCenters must hold at
            // least one name.
            return DefaultCenters[RandomUtils.Default.Range(0, DefaultCenters.Count)];
        }
    }
}
