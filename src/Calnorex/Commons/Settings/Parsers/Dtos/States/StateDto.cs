/*
 * Describes one state by its id, name and keep string, and an optional transformTo target id. It
 * also holds its lists of action and transition elements from the stateful namespace.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.States
{
	public class StateDto
	{
        [XmlAttribute(AttributeName = "id", Type = typeof(int))]
        public int Id { get; set; }

        /// <summary>
        /// TransformTo is nullable, so a state without transformTo keeps null instead of pointing
        /// at state id 0.
        /// </summary>
        [XmlAttribute(AttributeName = "transformTo", Type = typeof(int?))]
        public int? TransformTo { get; set; }

        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "keep", Type = typeof(string))]
        public string Keep { get; set; }

        [XmlElement(ElementName = "action", Namespace = Namespaces.Stateful)]
        public List<StateActionDto> Actions;

        [XmlElement(ElementName = "transition", Namespace = Namespaces.Stateful)]
        public List<StateTransitionDto> Transitions;
	}
}
