using System.Collections.Generic;

namespace Calnorex.Commons.Profiles
{
    /// <summary>
    /// The environment a build runs against. Its name picks the profile file
    /// ("Data/env/project-" + name in lower case) and the log configuration.
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// Must stay above the static instances: static fields initialise in text order.
        /// </summary>
        protected static Dictionary<string, Profile> register = new Dictionary<string, Profile>();

        public static readonly Profile Sandbox = new Profile("Sandbox");
        public static readonly Profile Test = new Profile("Test");
        public static readonly Profile Prod = new Profile("Prod");

        public Profile(string name)
        {
            Name = name;
            register.Add(name.ToLower(), this);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Case is ignored; null or unknown names give null.
        /// </summary>
        public static Profile GetByName(string name)
        {
            Profile profile;
            return name != null && register.TryGetValue(name.Trim().ToLower(), out profile) ? profile : null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
