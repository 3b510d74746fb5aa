/*
 * Holds four integer producer settings, each bound to one XML attribute of the same element.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Producers
{
	public class ProducerDto
	{
		public ProducerDto()
		{
		}

		/// <summary>
		/// Bound to the speedCounter attribute, not to an attribute named after the property.
		/// </summary>
		[XmlAttribute(AttributeName="speedCounter", Type=typeof(int))]
		public int ProductivityCounter{ get; set; }

		/// <summary>
		/// Bound to cycleInMinutesCounter, so search the XML by that name, not by PeriodCounter.
		/// </summary>
		[XmlAttribute(AttributeName="cycleInMinutesCounter", Type=typeof(int))]
		public int PeriodCounter{ get; set; }

		[XmlAttribute(AttributeName="initialValue", Type=typeof(int))]
		public int InitialValue{ get; set; }

		[XmlAttribute(AttributeName="stepTime", Type=typeof(int))]
		public int StepTime{ get; set; }
	}
}
