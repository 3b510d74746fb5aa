/*
 * Pairs a camera node with the name CombatCameraNodesDefinition uses as its dictionary key.
 */
namespace Calnorex.Game.Models.Combat.Definitions
{
    public class CombatCameraNodeDefinition
    {
        public CombatCameraNodeDefinition(string name, CombatCameraNode node)
        {
            Name = name;

            Node = node;
        }

        public string Name { get; private set; }

        public CombatCameraNode Node { get; private set; }
    }
}
