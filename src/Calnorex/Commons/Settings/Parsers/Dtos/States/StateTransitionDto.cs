/*
 * Describes one transition of a state. It has a name, the target state id in To, a time in
 * seconds, a date string, a retroactive flag, optional cost, reward and lock elements, and a
 * catch-all list of extra attributes.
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
	public class StateTransitionDto
	{
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        /// <summary>
        /// To is a plain int, so a transition element without a "to" attribute targets id 0.
        /// </summary>
        [XmlAttribute(AttributeName = "to", Type = typeof(int))]
        public int To { get; set; }

        /// <summary>
        /// Unlike the action's time, this property is nullable, so a transition without a time
        /// attribute keeps null rather than 0.
        /// </summary>
        [XmlAttribute(AttributeName = "time", Type = typeof(int))]
        public int? TimeInSecs { get; set; }

        [XmlAttribute(AttributeName = "date", Type = typeof(string))]
        public string Date { get; set; }

        [XmlAttribute(AttributeName = "retroactive", Type = typeof(bool))]
        public bool Retroactive { get; set; }

        [XmlElement(ElementName = "cost", Namespace = Namespaces.TradeValue)]
        public CostDto Cost { get; set; }

        [XmlElement(ElementName = "reward", Namespace = Namespaces.TradeValue)]
        public RewardDto Reward { get; set; }

        [XmlElement(ElementName = "lock", Namespace = Namespaces.Lock)]
        public LockDto Lock { get; set; }

        /// <summary>
        /// As on actions, this list gathers the attributes that have no mapping of their own above.
        /// </summary>
        [XmlAnyAttribute]
        public List<Calnorex.Commons.Xml.XmlAttribute> Counters { get; set; }
	}
}
