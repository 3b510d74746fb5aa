namespace Calnorex.Commons.Models.Misc.Definitions
{
    /// <summary>
    /// A name/value pair of the settings.
    /// </summary>
    public class PropertyDefinition
    {
        public PropertyDefinition(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
