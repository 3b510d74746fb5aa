/*
 * Cinematic info for the boss presentation prefab, carrying the unit code, level and background
 * path that BossPresentation reads.
 */
namespace Calnorex.Game.Combat.Cinematics
{
	public class BossPresentationInfo : CinematicInfo
	{
		public BossPresentationInfo(int unitCode, int unitLevel, string backgroundPath) : base("GamePrefabs/Cinematics/BossPresentation")
		{
			UnitCode = unitCode;
			UnitLevel = unitLevel;
			BackgroundPath = backgroundPath;
		}

		public int UnitCode { get; private set; }

		public int UnitLevel { get; private set; }

		public string BackgroundPath { get; private set; }
	}
}
