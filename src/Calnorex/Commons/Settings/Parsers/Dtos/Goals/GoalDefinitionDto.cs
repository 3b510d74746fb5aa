/*
 * Describes one goal from attributes and child elements: an identifying code and name, display and
 * collection flags, an optional lock and reward from their own namespaces, and the tasks that make
 * up the goal.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Goals
{
	public class GoalDefinitionDto {

		public GoalDefinitionDto() 
		{
			// Collectable starts false and Visible starts true. A goal element that omits both
			// attributes is therefore visible and not collectable.
			Collectable = false;
			Visible = true;
		}

		[XmlAttribute (AttributeName="code", Type=typeof(int))]
		public int Code {
			get;
			set;
		}

		[XmlAttribute (AttributeName="name", Type=typeof(string))]
		public string Name {
			get;
			set;
		}

		/// <summary>
		/// InitSpare has no constructor default, so it is 0 unless "initSpare" is given.
		/// </summary>
		[XmlAttribute (AttributeName="initSpare", Type=typeof(int))]
		public int InitSpare {
			get;
			set;
		}

		/// <summary>
		/// The expiration date stays a raw string; this DTO does no date parsing.
		/// </summary>
		[XmlAttribute (AttributeName="expirationDate", Type=typeof(string))]
		public string ExpirationDate {
			get;
			set;
		}

		[XmlAttribute (AttributeName="collectable", Type=typeof(bool))]
		public bool Collectable {
			get;
			set;
		}

		[XmlAttribute (AttributeName="visible", Type=typeof(bool))]
		public bool Visible {
			get;
			set;
		}

		/// <summary>
		/// Categories is one string attribute, not a list.
		/// </summary>
		[XmlAttribute (AttributeName="categories", Type=typeof(string))]
		public string Categories {
			get;
			set;
		}

		[XmlElement(ElementName = "lock", Namespace="http://www.calnorex.com/schema/game/lock")]
		public LockDto Lock {
			get;
			set;
		}

		[XmlElement(ElementName = "reward", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
		public RewardDto Reward {
			get;
			set;
		}

		/// <summary>
		/// Tasks sit inside a "tasks" wrapper element, and each "task" is read as a
		/// TaskDefinitionDto.
		/// </summary>
		[XmlArray(ElementName = "tasks", Namespace="http://www.calnorex.com/schema/game/goal", IsNullable=false),
		 XmlArrayItem(ElementName = "task", Namespace="http://www.calnorex.com/schema/game/goal")]
		public List<TaskDefinitionDto> Tasks;
	}
}
