/*
 * Groups a grid's expansion elements under default width and length attributes.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    public class ExpansionsDto
    {
        [XmlAttribute(AttributeName = "defaultWidth", Type = typeof(int))]
        public int DefaultWidth { get; set; }

        [XmlAttribute(AttributeName = "defaultLength", Type = typeof(int))]
        public int DefaultLength { get; set; }

        /// <summary>
        /// Repeated expansion elements fill this list, each one an ExpansionDefinitionDto with its
        /// own code, price and area.
        /// </summary>
        [XmlElement(ElementName = "expansion", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public List<ExpansionDefinitionDto> Expansions;
    }
}
