using System.Text.RegularExpressions;

namespace Calnorex.Commons.Models.Sounds.Definitions
{
    /// <summary>
    /// Links the event keys that match a pattern to a sound or sound group id. The pattern is a
    /// regular expression that must match the whole key.
    /// </summary>
    public class SoundLinkDefinition
    {
        public SoundLinkDefinition(string name, string id)
        {
            Name = name;
            Id = id;
            RegEx = new Regex("^(?:" + name + ")$");
        }

        public string Name { get; private set; }
        public string Id { get; private set; }
        public Regex RegEx { get; private set; }
    }
}
