/*
 * Binds a speed-up table: a string code and a list of entries, each an entry element.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Timers
{
    public class SpeedUpDto
    {
        [XmlAttribute(AttributeName = "code", Type = typeof(string))]
        public string Code { get; set; }

        /// <summary>
        /// Unlike most elements here, entry gives no Namespace.
        /// </summary>
        [XmlElement(ElementName = "entry")]
        public List<SpeedUpEntryDto> Entries;
    }
}
