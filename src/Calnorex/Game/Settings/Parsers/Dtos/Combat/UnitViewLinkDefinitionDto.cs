/*
 * Carries a unit view's link settings from four XML attributes: a linked-units string, an optional
 * main flag and two hit task names.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class UnitViewLinkDefinitionDto
	{
		public UnitViewLinkDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="linkedUnits", Type=typeof(string))]
		public string LinkedUnits{ get; set; }

		/// <summary>
		/// Nullable, so the property can hold no value at all as well as true or false.
		/// </summary>
		[XmlAttribute(AttributeName="main", Type=typeof(bool?))]
		public bool? Main{ get; set; }

		[XmlAttribute(AttributeName="getHitTask", Type=typeof(string))]
		public string GetHitTask{ get; set; }

		[XmlAttribute(AttributeName="getHitDeadTask", Type=typeof(string))]
		public string GetHitDeadTask{ get; set; }
	}
}
