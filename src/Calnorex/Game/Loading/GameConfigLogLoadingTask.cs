/*
 * Points the base config-log task at a per-profile log4net file; for example, a profile that
 * prints as Sandbox maps to Data/env/log4net-sandbox.
 */
using Calnorex.Commons.Loading;
using Calnorex.Commons.Profiles;

namespace Calnorex.Game.Loading
{
    public class GameConfigLogLoadingTask : ConfigLogLoadingTask
    {
        public GameConfigLogLoadingTask(float weight = 1f) : base(weight) { }
        public override string GetFilename(Profile profile)
        {
            return "Data/env/log4net-" + profile.ToString().ToLower();
        }
    }
}
