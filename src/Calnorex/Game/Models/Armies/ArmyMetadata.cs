namespace Calnorex.Game.Models.Armies
{
    /// <summary>
    /// Metadata of a defending army giving informations about it features.
    /// </summary>
    public class ArmyMetadata
    {
        /// <summary>Gets the type of the army</summary>
        public string Type { get; private set; }

        /// <summary>Gets the amount of power of this army</summary>
        public int Power { get; private set; }

        /// <summary>Gets the level of the army</summary>
        public int Level { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArmyMetadata"/> class.
        /// </summary>
        /// <param name="type">type.</param>
        /// <param name="power">power.</param>
        /// <param name="level">level.</param>
        public ArmyMetadata(string type, int power, int level)
        {
            // Stored unchecked; this class only carries the values.
            Type = type;
            Power = power;
            Level = level;
        }
    }
}
