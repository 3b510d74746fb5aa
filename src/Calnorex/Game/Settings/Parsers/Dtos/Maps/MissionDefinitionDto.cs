/*
 * Full definition of one mission as read from the maps XML. It holds identifiers, a type, chest
 * drop and start chance numbers, and nested lock, tutorial, combat, enemy, tag and state elements.
 * The same type is used for missions under territories and for missions under sea routes. The
 * taggable and stateful elements come from their own schema namespaces rather than the maps
 * namespace.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Dtos.States;
using Calnorex.Commons.Settings.Parsers.Dtos.Items;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class MissionDefinitionDto
	{
		public MissionDefinitionDto()
		{
			// Starts at 100, so the value stays 100 whenever the reader does not assign
			// chest-drop-probability-modifier.
			ChestProbabilityModifier = 100;
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }

		/// <summary>
		/// ItemId is filled from the client-id attribute.
		/// </summary>
		[XmlAttribute(AttributeName="client-id", Type=typeof(int))]
		public int ItemId{ get; set; }

		[XmlAttribute(AttributeName="type", Type=typeof(string))]
		public string Type{ get; set; }

		[XmlAttribute(AttributeName="chest-drop-probability-modifier", Type=typeof(int))]
		public int ChestProbabilityModifier{ get; set; }

		[XmlAttribute(AttributeName="user-start-chance", Type=typeof(int))]
		public int UserStartChance{ get; set; }

		[XmlElement(ElementName="visibility-lock", Namespace="http://www.calnorex.com/schema/game/maps")]
		public LockDto VisibilityLock{ get; set; }

		[XmlElement(ElementName="tutorial-mode", Namespace="http://www.calnorex.com/schema/game/maps")]
		public TutorialConstraintDto TutorialConstraint{ get; set; }

		[XmlElement(ElementName="combat-rules", Namespace="http://www.calnorex.com/schema/game/maps")]
		public CombatConstraintDto CombatConstraint{ get; set; }
		
		[XmlElement(ElementName="enemy-configuration", Namespace="http://www.calnorex.com/schema/game/maps")]
		public ArmyConstraintDto EnemyConstraint{ get; set; }

		[XmlElement(ElementName="taggable", Namespace="http://www.calnorex.com/schema/game/tag")]
		public TaggableDto Taggable{ get; set; }

		/// <summary>
		/// Each state child of the stateful wrapper becomes one StateDto; the wrapper and its items
		/// use the stateful namespace.
		/// </summary>
		[XmlArray(ElementName="stateful", Namespace="http://www.calnorex.com/schema/game/stateful")]
		[XmlArrayItem(ElementName="state", Namespace="http://www.calnorex.com/schema/game/stateful")]
		public List<StateDto> States;

	}
}
