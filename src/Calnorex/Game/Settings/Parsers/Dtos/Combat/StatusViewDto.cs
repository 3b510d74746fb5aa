/*
 * Describes how a status is presented: its name and status class, the task names for its start,
 * apply and end, and two optional animation flags.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class StatusViewDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "statusClass", Type = typeof(string))]
		public string StatusClass { get; set; }

		/// <summary>
		/// The three task names are plain strings, and any of them is null on a new instance until
		/// set.
		/// </summary>
		[XmlAttribute(AttributeName = "startTask", Type = typeof(string))]
		public string StartTask { get; set; }

		[XmlAttribute(AttributeName = "applyTask", Type = typeof(string))]
		public string ApplyTask { get; set; }

		[XmlAttribute(AttributeName = "endTask", Type = typeof(string))]
		public string EndTask { get; set; }

		/// <summary>
		/// CanAnimate and CanAnimateOnGetHit are bool?, so each is true, false or unset.
		/// </summary>
		[XmlAttribute(AttributeName = "canAnimate", Type = typeof(bool?))]
		public bool? CanAnimate { get; set; }
		
		[XmlAttribute(AttributeName = "canAnimateOnGetHit", Type = typeof(bool?))]
		public bool? CanAnimateOnGetHit { get; set; }
	}
}
