/*
 * A can-do result that always fails and carries the mission codes given to its constructor.
 */
using System.Collections.Generic;
using Calnorex.Commons.Facades.Results;

namespace Calnorex.Game.Facades.Results
{
    public class MissingDependentMissionsResult : ICanDoItResult
    {
        public bool Success { get { return false; } }
        public IList<int> MissionsCodes { get; private set; }

        public MissingDependentMissionsResult(IList<int> missionsCodes)
        {
            this.MissionsCodes = missionsCodes;
        }
    }
}
