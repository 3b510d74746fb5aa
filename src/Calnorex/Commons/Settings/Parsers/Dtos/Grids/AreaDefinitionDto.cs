/*
 * Describes one area of a grid as an XML-mapped object. It holds an x/y position, a list of
 * rectangles read from a rects element, and a list of starting items read from an items element,
 * all in the grid schema namespace.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    public class AreaDefinitionDto
    {
        /// <summary>
        /// Each rect child becomes one RectangleDto entry in this list.
        /// </summary>
        [XmlArray(ElementName = "rects", Namespace = "http://www.game-studio.example/schema/game/grid", IsNullable = true)]
        [XmlArrayItem(ElementName = "rect", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public List<RectangleDto> Rectangles;

        [XmlArray(ElementName = "items", Namespace = "http://www.game-studio.example/schema/game/grid", IsNullable = true)]
        [XmlArrayItem(ElementName = "item", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public List<InitialGridItemDto> Items;

        [XmlAttribute(AttributeName = "x", Type = typeof(int))]
        public int X { get; set; }

        [XmlAttribute(AttributeName = "y", Type = typeof(int))]
        public int Y { get; set; }
    }
}
