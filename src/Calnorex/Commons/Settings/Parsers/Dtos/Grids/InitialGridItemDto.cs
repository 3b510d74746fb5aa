/*
 * Extends InitialItemDto, which supplies the code, required and deprecated values, with a
 * placement on the grid. The placement is given by x, y and z coordinates, an orientation kept as
 * a string, and a state id.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Items;

using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    public class InitialGridItemDto : InitialItemDto
    {
        /// <summary>
        /// The property is named Id but reads the clientId attribute, so searching for an id
        /// attribute will not find it.
        /// </summary>
        [XmlAttribute(AttributeName = "clientId", Type = typeof(int))]
        public int Id { get; set; }

        [XmlAttribute(AttributeName = "x", Type = typeof(int))]
        public int X { get; set; }

        [XmlAttribute(AttributeName = "y", Type = typeof(int))]
        public int Y { get; set; }

        [XmlAttribute(AttributeName = "z", Type = typeof(int))]
        public int Z { get; set; }

        [XmlAttribute(AttributeName = "orientation", Type = typeof(string))]
        public string Orientation { get; set; }

        [XmlAttribute(AttributeName = "stateId", Type = typeof(int))]
        public int StateId { get; set; }
    }
}
