/*
 * Binds a time machine's setup: an integer code, awake and asleep spans, an initial span and an
 * autoCreate flag, with an optional lock, two force costs and two function elements for the spans.
 * The constructor sets the defaults that hold when attributes are missing; property values read
 * from XML can only be applied after it has run, so they replace these. Costs and functions come
 * from the timer namespace, the lock from the lock namespace.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Timers
{
    public class TimeMachineDto
    {
        public TimeMachineDto()
        {
            // Null here, rather than 0, keeps a missing awakeTimeSpan apart from a span of zero.
            AwakeTimeSpan = null;
            // An initial span of 0 is the starting value.
            InitialTimeSpan = 0;
            // AutoCreate is on unless the XML sets autoCreate to false.
            AutoCreate = true;
        }

        [XmlAttribute(AttributeName = "code", Type=typeof(int))]
        public int Code { get; set; }

        /// <summary>
        /// The only nullable span; AsleepTimeSpan has no constructor default and starts at 0.
        /// </summary>
        [XmlAttribute(AttributeName = "awakeTimeSpan", Type = typeof(int?))]
        public int? AwakeTimeSpan { get; set; }

        [XmlAttribute(AttributeName = "asleepTimeSpan", Type = typeof(int))]
        public int AsleepTimeSpan { get; set; }

        [XmlAttribute(AttributeName = "initialTimeSpan", Type = typeof(int))]
        public int InitialTimeSpan { get; set; }

        [XmlAttribute(AttributeName = "autoCreate", Type = typeof(bool))]
        public bool AutoCreate { get; set; }

        [XmlElement(ElementName = "lock", Namespace = "http://www.calnorex.com/schema/game/lock")]
        public LockDto Lock { get; set; }

        [XmlElement(ElementName = "forceAwakeCost", Namespace = "http://www.calnorex.com/schema/game/timer")]
        public CostDto ForceAwakeCost { get; set; }

        [XmlElement(ElementName = "forceSleepCost", Namespace = "http://www.calnorex.com/schema/game/timer")]
        public CostDto ForceSleepCost { get; set; }
        
        /// <summary>
        /// The span functions sit beside the fixed span attributes; both can be present on one time
        /// machine.
        /// </summary>
        [XmlElement(ElementName = "awakeTimeSpanFunction", Namespace = "http://www.calnorex.com/schema/game/timer")]
        public FunctionDto AwakeTimeSpanFunction { get; set; }

        [XmlElement(ElementName = "asleepTimeSpanFunction", Namespace = "http://www.calnorex.com/schema/game/timer")]
        public FunctionDto AsleepTimeSpanFunction { get; set; }
    }
}
