/*
 * Maps a skins XML document whose root element is skins; each button child element becomes one
 * ButtonSkinDto, filled from its attributes.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Skins.Dtos
{
    public class ButtonSkinDto
    {
        [XmlAttribute(AttributeName = "id", Type = typeof(string))]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "parent", Type = typeof(string))]
        public string Parent { get; set; }

        /// <summary>
        /// The skin attribute holds the prefab name that ButtonSkin loads from the Skins folder.
        /// </summary>
        [XmlAttribute(AttributeName = "skin", Type = typeof(string))]
        public string Skin { get; set; }

        [XmlAttribute(AttributeName = "tapSound", Type = typeof(int))]
        public int TapSound { get; set; }
    }

    [XmlInclude(typeof(SkinsDto))]
    [XmlRoot(ElementName = "skins")]
    public class SkinsDto
    {
        [XmlElement(ElementName = "button")]
        public List<ButtonSkinDto> buttons;
    }
}
