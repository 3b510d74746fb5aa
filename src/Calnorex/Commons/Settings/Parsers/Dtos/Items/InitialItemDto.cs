/*
 * Abstract base for starting items. It gives each one a code plus required and deprecated flags,
 * and subclasses add where the item goes.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Items
{
    public abstract class InitialItemDto
    {

        /// <summary>
        /// Protected, so only subclasses can construct it.
        /// </summary>
        protected InitialItemDto()
        {
        }

        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "required", Type = typeof(bool))]
        public bool Required { get; set; }

        [XmlAttribute(AttributeName = "deprecated", Type = typeof(bool))]
        public bool Deprecated { get; set; }
    }
}
