/*
 * Root object for a grid config document: a config element in the grid schema namespace that holds
 * one GridDefinitionDto per grid element.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.game-studio.example/schema/game/grid")]
    [XmlInclude(typeof(GridConfigDto))]
    public class GridConfigDto
    {
        [XmlElement(ElementName = "grid", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public List<GridDefinitionDto> Grids;

        /// <summary>
        /// Written in the XML Schema instance namespace; the initializer sets
        /// schema/grid-config.xsd, which stays unless the field is assigned.
        /// </summary>
        [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string xsiSchemaLocation = "schema/grid-config.xsd";
    }
}
