/*
 * Bundles the task names a unit's view runs for walking, attacking, retreating, dying, being
 * resurrected by lives or by gems, its presentation and victory. All values are fixed at
 * construction.
 */
namespace Calnorex.Game.Models.Units.Definitions
{
    public class UnitViewTasksDefinition
    {
        public UnitViewTasksDefinition(string walk,
                                       string walkAttack,
                                       string walkBack,
                                       string death,
                                       string resurrectByLives,
                                       string resurrectByGems,
                                       string presentation,
                                       string victory)
        {
            Walk = walk;
            WalkAttack = walkAttack;
            WalkBack = walkBack;
            Death = death;
            ResurrectByLives = resurrectByLives;
            ResurrectByGems = resurrectByGems;
            Presentation = presentation;
            Victory = victory;
        }

        public string Walk { get; private set; }

        public string WalkAttack { get; private set; }

        public string WalkBack { get; private set; }

        public string Death { get; private set; }

        public string ResurrectByLives { get; private set; }

        public string ResurrectByGems { get; private set; }

        public string Presentation { get; private set; }

        public string Victory { get; private set; }

        /// <summary>
        /// Every call returns a new instance with all eight task names null. Consumers must still
        /// treat each individual name as possibly absent.
        /// </summary>
        public static UnitViewTasksDefinition Empty()
        {
            return new UnitViewTasksDefinition(null, null, null, null, null, null, null, null);
        }
    }
}
