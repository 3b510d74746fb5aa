namespace Calnorex.Game.Models.Maps.Definitions
{
    /// <summary>
    /// One enemy unit of a wave: one of the codes given or of the units with the tags given, at
    /// least at the level given when there is one.
    /// </summary>
    public class UnitConstraint
    {
        public UnitConstraint(int wave, int[] codes, string[] tags, int? minLevel, bool missionTarget)
        {
            this.Wave = wave;
            this.Codes = codes;
            this.Tags = tags;
            this.MinLevel = minLevel;
            this.MissionTarget = missionTarget;
        }

        public int Wave { get; private set; }
        public int[] Codes { get; private set; }
        public string[] Tags { get; private set; }
        public int? MinLevel { get; private set; }
        public bool MissionTarget { get; private set; }
    }
}
