/*
 * Describes one action of a state. It has optional cost and reward elements from the trade-value
 * namespace, an optional lock element, a type string, an internal flag, and a time in seconds.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml;
using Calnorex.Commons.Xml.Attributes;

using XmlAttribute = Calnorex.Commons.Xml.Attributes.XmlAttribute;

namespace Calnorex.Commons.Settings.Parsers.Dtos.States
{
	public class StateActionDto
	{
        [XmlElement(ElementName = "cost", Namespace = Namespaces.TradeValue)]
        public CostDto Cost { get; set; }

        [XmlElement(ElementName = "reward", Namespace = Namespaces.TradeValue)]
        public RewardDto Reward { get; set; }

        [XmlElement(ElementName = "lock", Namespace = Namespaces.Lock)]
        public LockDto Lock { get; set; }
        
        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "internal", Type = typeof(bool))]
        public bool Internal { get; set; }

        /// <summary>
        /// TimeInSecs is a plain int, so an action without a time attribute reads as 0.
        /// </summary>
        [XmlAttribute(AttributeName = "time", Type = typeof(int))]
        public int TimeInSecs { get; set; }

        /// <summary>
        /// XmlAnyAttribute marks this list as the catch-all for attributes that have no mapping of
        /// their own above. Any extra attributes on an action element are therefore gathered here
        /// as Calnorex XmlAttribute entries.
        /// </summary>
        [XmlAnyAttribute]
        public List<Calnorex.Commons.Xml.XmlAttribute> Counters { get; set; }
	}
}
