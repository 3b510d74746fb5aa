namespace Calnorex.Game.Combat.Cinematics.Tasks
{
    /// <summary>
    /// The values of a cinematic task (PlayCinematic and those that override it), by the names of
    /// its parameters: the cinematic's info and the path of its prefab.
    /// </summary>
    public class CinematicTaskWithParamsParams<TInfo, TPath>
    {
        public CinematicTaskWithParamsParams(TInfo info, TPath cinematicPath)
        {
            Info = info;
            CinematicPath = cinematicPath;
        }

        public TInfo Info { get; private set; }

        public TPath CinematicPath { get; private set; }
    }
}
