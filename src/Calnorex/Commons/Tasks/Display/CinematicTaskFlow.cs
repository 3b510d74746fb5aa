using Calnorex.Game.Combat.Cinematics;

namespace Calnorex.Commons.Tasks.Display
{
	/// <summary>
	/// The values of a cinematic task: the cinematic's info and the path of its prefab.
	/// </summary>
	public class CinematicTaskFlow
	{
		public CinematicTaskFlow(CinematicInfo info, string cinematicPath)
		{
			Info = info;
			CinematicPath = cinematicPath;
		}

		public CinematicInfo Info { get; private set; }

		public string CinematicPath { get; private set; }
	}
}
