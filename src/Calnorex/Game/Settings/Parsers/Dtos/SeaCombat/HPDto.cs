/*
 * Ship hit point stat, holding the value attribute of an hp element.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
	public class HPDto : IShipStatDto
	{
		[XmlAttribute(AttributeName = "value", Type = typeof(long))]
		public int Value { get; set; }
	}
}
