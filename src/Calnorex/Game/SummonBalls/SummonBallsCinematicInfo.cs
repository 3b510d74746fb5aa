using System.Collections.Generic;
using Calnorex.Game.Combat.Cinematics;
namespace Calnorex.Game.SummonBalls
{
    /// <summary>
    /// Data for the summon cinematic: one int unit code for each reward card.
    /// </summary>
    public class SummonBallsCinematicInfo : CinematicInfo
    {
        public IList<int> rewards { get; private set; }
        /// <summary>
        /// This property is set from the constructor, and the base also gets the path.
        /// </summary>
        public string prefabPath { get; private set; }
        public SummonBallInfo SummonBallInfo { get; private set; }

        public SummonBallsCinematicInfo(string prefabPath, SummonBallInfo summonBallInfo, IList<int> rewards):base(prefabPath) 
        {
            this.prefabPath = prefabPath;
            this.SummonBallInfo = summonBallInfo;
            this.rewards = rewards;
        }
    }
}
