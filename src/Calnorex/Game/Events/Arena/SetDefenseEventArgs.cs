/*
 * Reports a defense army being set up under the name DEFENSE_SET_UP, carrying the army's power and
 * type.
 */
using Calnorex.Commons.Events;
using Calnorex.Game.Models.Armies;

namespace Calnorex.Game.Events.Arena
{
    public class SetDefenseEventArgs : BasicEventArgs
    {
        public override string Name
        {
            get { return "DEFENSE_SET_UP"; }
        }

        public int ArmyPower { get; private set; }
        public string ArmyType { get; private set; }

        /// <summary>
        /// Copies power and type from the metadata; armyMetadata must not be null, since it is read
        /// before chaining.
        /// </summary>
        public SetDefenseEventArgs(ArmyMetadata armyMetadata)
            : this(armyMetadata.Power, armyMetadata.Type)
        {
        }

        public SetDefenseEventArgs(int armyPower, string armyType)
        {
            ArmyPower = armyPower;
            ArmyType = armyType;
        }
    }
}
