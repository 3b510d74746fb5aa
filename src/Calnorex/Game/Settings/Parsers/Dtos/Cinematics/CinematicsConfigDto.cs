/*
 * Declares the cinematics config document: a root config element in the cinematics namespace
 * holding a list of cinematic entries. Each entry has a name, a task name and an optional lock
 * element from the lock schema.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Cinematics
{
    public class CinematicConfigDto
    {
        public CinematicConfigDto()
        {
        }

        [XmlAttribute(AttributeName="name", Type=typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName="taskName", Type=typeof(string))]
        public string TaskName { get; set; }

        /// <summary>
        /// The lock is declared in the lock schema namespace, not the cinematics one.
        /// </summary>
        [XmlElement(ElementName="lock", Namespace="http://www.calnorex.com/schema/game/lock")]
        public LockDto Lock { get; set; }
    }

    [XmlRoot(ElementName="config", Namespace="http://www.calnorex.com/schema/game/cinematics")]
    [XmlInclude(typeof(CinematicsConfigDto))]
    public class CinematicsConfigDto
    {
        [XmlArray(ElementName="cinematics", Namespace="http://www.calnorex.com/schema/game/cinematics", IsNullable=false)]
        [XmlArrayItem(ElementName="cinematic", Namespace="http://www.calnorex.com/schema/game/cinematics")]
        public List<CinematicConfigDto> Cinematics;
    }
}
