/*
 * One selectable hero color: an integer id, a name, the color shown in the selector, and separate
 * shader colors for male and female heroes. All values except the id are kept as the strings
 * written in the XML.
 */
using Calnorex.Commons.Xml.Attributes;
namespace Calnorex.Game.Settings.Parsers.Dtos.HeroCustomization
{
	public class HeroCustomizationColorConfigDto
	{
		public HeroCustomizationColorConfigDto()
		{
		}

		[XmlAttribute(AttributeName="id", Type=typeof(int))]
		public int Id{ get; set; }

		[XmlAttribute(AttributeName="name", Type=typeof(string))]
		public string Name{ get; set; }

		[XmlAttribute(AttributeName="selectorColor", Type=typeof(string))]
		public string SelectorColor{ get; set; }

		[XmlAttribute(AttributeName="maleShaderColor", Type=typeof(string))]
		public string MaleShaderColor{ get; set; }

		[XmlAttribute(AttributeName="femaleShaderColor", Type=typeof(string))]
		public string FemaleShaderColor{ get; set; }
	}
}
