namespace Calnorex.Game.Models.Arena.Definitions
{
    /// <summary>
    /// The definition of the arena's user units constraint and chances.
    /// </summary>
    public class ArenaDefinition
    {
        /// <summary>Gets the maximum number of units a user can have in his army</summary>
        public int MaxUnits { get; private set; }

        /// <summary>Gets the chance for the user to attack first</summary>
        public int UserStartChance { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="ArenaDefinition"/> class.</summary>
        /// <param name="maxUnits">The maximum units of an user.</param>
        /// <param name="userStartChange">The user start change.</param>
        public ArenaDefinition(int maxUnits, int userStartChange)
        {
            // The parameter named userStartChange feeds UserStartChance; no range is enforced on
            // it.
            MaxUnits = maxUnits;
            UserStartChance = userStartChange;
        }
    }
}
