/*
 * Maps a userPrefs lock condition to a key, a value and an operator string, all kept as raw
 * attribute text.
 */
namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class UserPrefsUnlockConditionDto :  IUnlockConditionDto
	{
        /// <summary>
        /// These attributes are System.Xml.Serialization.XmlAttribute, named in full, not the
        /// Calnorex attribute type used by the other condition DTOs.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = ("value"), Type = typeof(string))]
        public string Value { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName = ("key"), Type = typeof(string))]
        public string Key { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName = ("operator"), Type = typeof(string))]
        public string Operator { get; set; }
	}
}
