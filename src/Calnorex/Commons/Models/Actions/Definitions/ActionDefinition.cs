using System.Collections.Generic;

namespace Calnorex.Commons.Models.Actions.Definitions
{
	/// <summary>
	/// What the tracking adapters do with an event of a source: the kind of call they make (Name)
	/// and its arguments, as templates that take "{Key}" from the event's values.
	/// </summary>
	public class ActionDefinition
	{
		/// <summary>
		/// The source of the events this action answers ("loading", "item", "ads", ...).
		/// </summary>
		public string Source { get; set; }

		public string Name { get; set; }

		public string Category { get; set; }

		public string Action { get; set; }

		public string Label { get; set; }

		public string Value { get; set; }

		/// <summary>
		/// Further arguments by name; null when there are none.
		/// </summary>
		public Dictionary<string, string> Data { get; set; }

		public override string ToString()
		{
			return string.Format("[ActionDefinition: Source={0}, Name={1}, Label={2}]", Source, Name, Label);
		}
	}
}
