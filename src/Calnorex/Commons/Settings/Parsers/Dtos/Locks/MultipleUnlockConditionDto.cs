/*
 * Holds every kind of unlock condition that can appear as a child element of one lock-namespace
 * element, and sorts each child into a typed list by its element name. Each list is a public field
 * whose element type is one of the condition DTOs. NestedUnlockConditionDto both derives from this
 * class and appears as one of its lists, so a condition tree can nest to any depth. Because every
 * kind feeds its own list, the order of children of different kinds relative to each other is not
 * kept.
 */
using System.Collections.Generic;

using Calnorex.Commons.Xml.Attributes;
using Calnorex.Game.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	/// <summary>
	/// Abstract, so it is only ever used through subclasses. Each subclass inherits all of these
	/// lists, so a condition kind added here becomes available inside every subclass, including
	/// nested groups.
	/// </summary>
	public abstract class MultipleUnlockConditionDto
	{
		/// <summary>
		/// Every field follows the same pattern. The element name picks the list, and the lock
		/// namespace is part of the mapping, so an element with the right name in another namespace
		/// is not mapped by this attribute.
		/// </summary>
		[XmlElement(ElementName = "user", Namespace = Namespaces.Lock)]
		public List<UserUnlockConditionDto> UserUnlockConditions;

		[XmlElement(ElementName = "goal", Namespace = Namespaces.Lock)]
		public List<GoalUnlockConditionDto> GoalUnlockConditions;

		[XmlElement(ElementName = "stats", Namespace = Namespaces.Lock)]
		public List<UserStatsUnlockConditionDto> StatsUnlockConditions;

		/// <summary>
		/// The names "date" and "localDate" are separate element names that feed separate lists, so
		/// a condition written with one is never read into the other.
		/// </summary>
		[XmlElement(ElementName = "date", Namespace = Namespaces.Lock)]
		public List<DateUnlockConditionDto> DateUnlockConditions;

		[XmlElement(ElementName = "placedItem", Namespace = Namespaces.Lock)]
		public List<PlacedItemUnlockConditionDto> PlacedItemUnlockConditions;

		[XmlElement(ElementName = "rackedItem", Namespace = Namespaces.Lock)]
		public List<RackedItemUnlockConditionDto> RackedItemUnlockConditions;

		[XmlElement(ElementName = "stockedItem", Namespace = Namespaces.Lock)]
		public List<StockedItemUnlockConditionDto> StockedItemUnlockConditions;

		[XmlElement(ElementName = "hasCapacity", Namespace = Namespaces.Lock)]
		public List<StockCapacityUnlockConditionDto> StockCapacityUnlockConditions;

		[XmlElement(ElementName = "counter", Namespace = Namespaces.Lock)]
		public List<CounterUnlockConditionDto> CounterUnlockConditions;

		/// <summary>
		/// The state and stateCounter elements map to two distinct types, and both of those types
		/// derive from ItemUnlockConditionDto.
		/// </summary>
		[XmlElement(ElementName = "state", Namespace = Namespaces.Lock)]
		public List<StateUnlockConditionDto> StateUnlockConditions;

		[XmlElement(ElementName = "stateCounter", Namespace = Namespaces.Lock)]
		public List<StateCounterUnlockConditionDto> StateCounterUnlockConditions;

		[XmlElement(ElementName = "timeMachineState", Namespace = Namespaces.Lock)]
		public List<TimeMachineUnlockConditionDto> TimeMachineUnlockConditions;

		/// <summary>
		/// This is where recursion happens: each nested element is itself a
		/// MultipleUnlockConditionDto, so it can hold any of these lists again, including further
		/// nested elements.
		/// </summary>
		[XmlElement(ElementName = "nested", Namespace = Namespaces.Lock)]
		public List<NestedUnlockConditionDto> NestedUnlockConditions;

		[XmlElement(ElementName = "depotCapacity", Namespace = Namespaces.Lock)]
		public List<DepotCapacityUnlockConditionDto> DepotCapacityUnlockConditions;

		[XmlElement(ElementName = "environment", Namespace = Namespaces.Lock)]
		public List<EnvironmentUnlockConditionDto> EnvironmentUnlockConditions;

		[XmlElement(ElementName = "earlyUnlock", Namespace = Namespaces.Lock)]
		public List<EarlyUnlockConditionDto> EarlyUnlockConditions;

		[XmlElement(ElementName = "switch", Namespace = Namespaces.Lock)]
		public List<SwitchUnlockConditionDto> SwitchUnlockConditions;

		/// <summary>
		/// This "function" element is in the lock namespace. It is distinct from the "function"
		/// child element in the function namespace that the item conditions read into FunctionDto.
		/// </summary>
		[XmlElement(ElementName = "function", Namespace = Namespaces.Lock)]
		public List<FunctionUnlockConditionDto> FunctionUnlockConditions;
	
		/// <summary>
		/// The element name userGroup differs from the type name, so the XML must use userGroup.
		/// </summary>
		[XmlElement(ElementName = "userGroup", Namespace = Namespaces.Lock)]
		public List<UserControlGroupUnlockConditionDto> UserControlGroupUnlockConditions;

		[XmlElement(ElementName = "flag", Namespace = Namespaces.Lock)]
		public List<FlagUnlockConditionDto> FlagUnlockConditions;

		[XmlElement(ElementName = "localDate", Namespace = Namespaces.Lock)]
		public List<LocalDateUnlockConditionDto> LocalDateUnlockConditions;

		[XmlElement(ElementName = "device", Namespace = Namespaces.Lock)]
		public List<DeviceUnlockConditionDto> DeviceUnlockConditions;

		[XmlElement(ElementName = "userPrefs", Namespace = Namespaces.Lock)]
		public List<UserPrefsUnlockConditionDto> UserPrefsUnlockConditions;

		[XmlElement(ElementName = "owned", Namespace = Namespaces.Lock)]
		public List<OwnedUnlockConditionDto> OwnedUnlockConditions;

		[XmlElement(ElementName = "world", Namespace = Namespaces.Lock)]
		public List<WorldUnlockConditionDto> WorldUnlockConditions;

		[XmlElement(ElementName = "basicEvent", Namespace = Namespaces.Lock)]
		public List<BasicEventUnlockConditionDto> BasicEventUnlockConditions;

		[XmlElement(ElementName = "noPopups", Namespace = Namespaces.Lock)]
		public List<NoPopupsUnlockConditionDto> NoPopupsUnlockConditions;

		[XmlElement(ElementName = "emptyDefense", Namespace = Namespaces.Lock)]
		public List<EmptyDefenseUnlockConditionDto> EmptyDefenseUnlockConditions;

		[XmlElement(ElementName = "duplicateDefense", Namespace = Namespaces.Lock)]
		public List<DuplicateDefenseUnlockConditionDto> DuplicateDefenseUnlockConditions;
	}
}
