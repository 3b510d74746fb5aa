/*
 * Bundles the sound identifiers a unit plays for deploying, walking, dying, falling, hitting,
 * being hit, critical hits and jumping. All values are fixed at construction.
 */
namespace Calnorex.Game.Models.Units.Definitions
{
    public class UnitViewSoundsDefinition
    {
        public UnitViewSoundsDefinition(string deploySoundId,
                                        string walkSoundId,
                                        string deathSoundId,
                                        string fallSoundId,
                                        string hitSoundId,
                                        string getHitSoundId,
                                        string criticalSoundId,
                                        string jumpSoundId)
        {
            DeploySoundId = deploySoundId;
            WalkSoundId = walkSoundId;
            DeathSoundId = deathSoundId;
            FallSoundId = fallSoundId;
            HitSoundId = hitSoundId;
            GetHitSoundId = getHitSoundId;
            CriticalSoundId = criticalSoundId;
            JumpSoundId = jumpSoundId;
        }

        public string DeploySoundId { get; private set; }

        public string WalkSoundId { get; private set; }

        public string DeathSoundId { get; private set; }

        public string FallSoundId { get; private set; }

        public string HitSoundId { get; private set; }

        public string GetHitSoundId { get; private set; }

        public string CriticalSoundId { get; private set; }

        public string JumpSoundId { get; private set; }

        /// <summary>
        /// Every call returns a new instance with all eight identifiers null. Callers can then hold
        /// an object rather than a null definition, but each sound id still has to be checked for
        /// null before it is used.
        /// </summary>
        public static UnitViewSoundsDefinition Empty()
        {
            return new UnitViewSoundsDefinition(null, null, null, null, null, null, null, null);
        }
    }
}
