/*
 * A can-do result that always fails and carries the list of mission codes passed to its
 * constructor.
 */
using System.Collections.Generic;
using Calnorex.Commons.Facades.Results;

namespace Calnorex.Game.Facades.Results
{
    public class TowersUnderAttackResult : ICanDoItResult
    {
        public bool Success { get { return false; } }
        public IList<int> MissionsCodes { get; private set; }

        public TowersUnderAttackResult(IList<int> missionsCodes)
        {
            this.MissionsCodes = missionsCodes;
        }
    }
}
