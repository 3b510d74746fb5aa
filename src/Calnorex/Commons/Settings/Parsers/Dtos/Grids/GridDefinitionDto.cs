/*
 * Describes one grid: an integer code with a width and a length, an optional area of rectangles
 * and starting items, a list of terrain tiles, and an expansions element. The expansions element
 * carries default sizes and purchasable areas. Every child reuses DTOs from this namespace, so one
 * grid definition forms a small tree of these objects.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    public class GridDefinitionDto
    {
        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "width", Type = typeof(int))]
        public int Width { get; set; }

        [XmlAttribute(AttributeName = "length", Type = typeof(int))]
        public int Length { get; set; }

        [XmlElement(ElementName = "area", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public AreaDefinitionDto Area { get; set; }

        /// <summary>
        /// Unlike the two lists in AreaDefinitionDto, this array sets no IsNullable value.
        /// </summary>
        [XmlArray(ElementName = "terrains", Namespace = "http://www.game-studio.example/schema/game/grid")]
        [XmlArrayItem(ElementName = "terrain", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public List<TerrainItemDto> Terrains;

        [XmlElement(ElementName = "expansions", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public ExpansionsDto Expansions { get; set; }
    }
}
