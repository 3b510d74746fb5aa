/*
 * One terrain tile placed on a grid: a client id, a code, x/y/z coordinates, an orientation string
 * and a state id. It carries the same placement attributes as InitialGridItemDto but does not
 * derive from InitialItemDto, so it has no required or deprecated flags.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    public class TerrainItemDto
    {
        /// <summary>
        /// Named Id, but it maps to the clientId attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "clientId", Type = typeof(int))]
        public int Id { get; set; }

        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int Code { get; set; }
        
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
