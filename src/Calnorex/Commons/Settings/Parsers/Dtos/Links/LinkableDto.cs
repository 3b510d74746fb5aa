/*
 * Collects an item's link elements into a list, with one LinkDto per link element.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Links
{
    public class LinkableDto
    {
        [XmlElement(ElementName = "link", Namespace = "http://www.game-studio.example/schema/game/link")]
        public List<LinkDto> Links;
    }
}
