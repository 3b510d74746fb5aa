/*
 * Describes a reference to another task by name and ref, with its own list of parameters in the
 * same shape as a task definition's.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Xml.Serialization.Xsd;


namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	/**
	 * This class represents a task reference.
	 */
	[XmlInclude(typeof(TaskRefDefinitionDto))]
	public class TaskRefDefinitionDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "ref", Type = typeof(string))]
		public string Reference
		{
			get;
			set;
		}

		/// <summary>
		/// These parameter elements are declared in GameSerializer.NAMESPACE_CHARACTER, not
		/// NAMESPACE_TASK as in TaskDefinitionDto, so XML for them must use that namespace.
		/// </summary>
		[XmlArray(
			ElementName = "parameters",
			Namespace = GameSerializer.NAMESPACE_CHARACTER,
			IsNullable = false
		)]
		[XmlArrayItem(
			ElementName = "parameter",
			Namespace = GameSerializer.NAMESPACE_CHARACTER
		)]
		public List<TaskParameterDefinitionDto> Parameters;
	}
}
