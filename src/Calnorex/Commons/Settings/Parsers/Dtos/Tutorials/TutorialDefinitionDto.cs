/*
 * Binds one tutorial: its name, the name of its task, an optional priority, an optional ignorable
 * flag and a lock that gates it.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tutorials
{
    public class TutorialDefinitionDto
    {
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "taskName", Type = typeof(string))]
        public string TaskName { get; set; }

        /// <summary>
        /// Priority and Ignorable are nullable, so they start as null rather than the int and bool
        /// defaults of 0 and false.
        /// </summary>
        [XmlAttribute(AttributeName = "priority", Type = typeof(int))]
        public int? Priority { get; set; }
        
        [XmlAttribute(AttributeName = "ignorable", Type = typeof(bool))]
        public bool? Ignorable { get; set; }

        /// <summary>
        /// Stays null when the tutorial element has no lock child.
        /// </summary>
        [XmlElement(ElementName = "lock", Namespace = "http://www.calnorex.com/schema/game/lock")]
        public LockDto Lock { get; set; }
    }
}
