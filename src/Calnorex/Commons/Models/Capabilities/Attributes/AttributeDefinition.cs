namespace Calnorex.Commons.Models.Capabilities.Attributes
{
    /// <summary>
    /// One attribute of an <see cref="ICustomizableDefinition"/>: its key and the default value that
    /// Reset and Clear write back.
    /// </summary>
    public class AttributeDefinition
    {
        public AttributeDefinition(string key, string defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
        }

        public string Key { get; private set; }

        public string DefaultValue { get; private set; }
    }
}
