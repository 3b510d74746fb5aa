namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met on the given platforms, profiles and markets (lock "environment"); an empty list allows any.
    /// </summary>
    public class EnvironmentUnlockCondition : IUnlockCondition
    {
        public EnvironmentUnlockCondition(string[] platforms, string[] profiles, string[] markets)
        {
            Platforms = platforms;
            Profiles = profiles;
            Markets = markets;
        }

        public string Name
        {
            get { return "environment"; }
        }

        public string[] Platforms { get; private set; }

        public string[] Profiles { get; private set; }

        public string[] Markets { get; private set; }
    }
}
