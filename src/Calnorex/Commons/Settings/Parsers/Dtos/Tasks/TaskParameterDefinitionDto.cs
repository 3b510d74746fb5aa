/*
 * Describes one named, typed parameter with a value and a required flag, used in the parameter
 * lists of task definitions and task references.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Xml.Serialization.Xsd;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	/**
	 * This class represents a task parameter.
	 */
	[XmlInclude(typeof(TaskParameterDefinitionDto))]
	public class TaskParameterDefinitionDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "type", Type = typeof(string))]
		public string Type
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "value", Type = typeof(string))]
		public string Value
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "required", Type = typeof(bool))]
		public bool Required
		{
			get;
			set;
		}

		/// <summary>
		/// Required starts false, so a parameter counts as optional unless something sets the flag
		/// to true.
		/// </summary>
		public TaskParameterDefinitionDto()
		{
			Required = false;
		}
	}
}
