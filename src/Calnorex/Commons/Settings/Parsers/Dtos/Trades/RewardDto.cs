/*
 * Binds a reward: the five common trade-value lists from MultipleTradeValueDto, plus lists for
 * placing items, probability groups, unlocks, goals, interactions, local counters, sequences,
 * depot capacity, zone discovery and leaving, and random units. Each list is a public field filled
 * from repeated elements of one name in the tradevalue namespace, and it stays null when that
 * element is absent. Rewards nest: probability events are RewardDto subclasses, and a sequenced
 * value holds a list of rewards, so one reward can contain others to any depth.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;
using Calnorex.Game.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class RewardDto : MultipleTradeValueDto
    {
        [XmlElement(ElementName = "placeItem", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<PlaceItemTradeValueDto> PlaceItemTradeValues;

        /// <summary>
        /// Each probability element holds events that are themselves rewards with a value
        /// attribute.
        /// </summary>
        [XmlElement(ElementName = "probability", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<ProbabilityTradeValueDto> ProbabilityTradeValues;

        [XmlElement(ElementName = "unlock", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<UnlockTradeValueDto> UnlockTradeValues;

        [XmlElement(ElementName = "goal", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<GoalTradeValueDto> GoalTradeValues;

        [XmlElement(ElementName = "interact", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<ItemInteractTradeValueDto> ItemInteractTradeValues;

        /// <summary>
        /// The localCounter element maps to StateCounterTradeValueDto, whose names do not match
        /// that element name.
        /// </summary>
        [XmlElement(ElementName = "localCounter", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<StateCounterTradeValueDto> StateCounterTradeValues;

        /// <summary>
        /// Each sequenced element holds its own list of reward elements, each one parsed as a full
        /// RewardDto again.
        /// </summary>
        [XmlElement(ElementName = "sequenced", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public List<SequencedTradeValueDto> SequencedTradeValues;

        [XmlElement(ElementName="depotCapacity", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<DepotCapacityTradeValueDto> DepotCapacityTradeValues;
        
        /// <summary>
        /// Declared outside this namespace; see the Calnorex.Game import.
        /// </summary>
        [XmlElement(ElementName="discoverZone", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<DiscoverTradeValueDto> DiscoverTradeValues;

        [XmlElement(ElementName="leaveZone", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<LeaveTradeValueDto> LeaveTradeValues;
        
        /// <summary>
        /// randomUnit values come after the others here, but binding goes by element name, not by
        /// position.
        /// </summary>
        [XmlElement(ElementName="randomUnit", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public List<RandomUnitTradeValueDto> RandomUnitTradeValues;
    }
}
