/*
 * Wraps a single string read from the "value" attribute and exposes it through IUnitStatDto.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class UnitDefenseCategoriesDto : IUnitStatDto
    {
        [XmlAttribute(AttributeName="value", Type=typeof(String))]
        public String Value
        {
            get; set;
        }
    }
}
