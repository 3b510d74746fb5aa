/*
 * Describes one task of a goal. It is built from plain attributes plus two optional child
 * elements: a buyable block from the commerce namespace and a matcher from the matcher namespace.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Commerce;
using Calnorex.Commons.Settings.Parsers.Dtos.Matchers;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Goals
{
	public class TaskDefinitionDto {
		public TaskDefinitionDto() 
		{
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

		[XmlAttribute (AttributeName="action", Type=typeof(string))]
		public string Action {
			get;
			set;
		}

		[XmlAttribute (AttributeName="countName", Type=typeof(string))]
		public string CountName {
			get;
			set;
		}

		/// <summary>
		/// There is no constructor default, so Retroactive is false unless the attribute sets it.
		/// </summary>
		[XmlAttribute (AttributeName="retroactive", Type=typeof(bool))]
		public bool Retroactive {
			get;
			set;
		}

		/// <summary>
		/// Amount likewise is 0 unless an "amount" attribute is present.
		/// </summary>
		[XmlAttribute (AttributeName="amount", Type=typeof(int))]
		public int Amount {
			get;
			set;
		}

		/// <summary>
		/// BuyableDto brings its own cost, reward, lock and buy methods into the task.
		/// </summary>
		[XmlElement(ElementName = "buyable", Namespace="http://www.calnorex.com/schema/game/commerce")]
		public BuyableDto Buyable {
			get;
			set;
		}

		[XmlElement(ElementName = "matcher", Namespace="http://www.calnorex.com/schema/game/matcher")]
		public MatcherDto Matcher {
			get;
			set;
		}
	}
}
