/*
 * Binds a named storage and its integer limit, read from the name and maxLimitCounter attributes.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stocks
{
    public class StorageDefinitionDto
    {
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        /// <summary>
        /// Without the attribute this stays at the int default of 0.
        /// </summary>
        [XmlAttribute(AttributeName = "maxLimitCounter", Type = typeof(int))]
        public int MaxLimitCounter { get; set; }
    }
}
