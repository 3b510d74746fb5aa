/*
 * Declares the XML shape of one task definition, which TaskDefinitionMapper turns into a
 * TaskDefinition. Attributes give its name, instance cache count and scope, a parameters wrapper
 * lists its parameters, and child elements supply an optional resource and the sub-task tree.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Xml.Serialization.Xsd;



namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	/**
	 * This class represents a task.
	 */
	[XmlInclude(typeof(TaskDefinitionDto))]
	public class TaskDefinitionDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "cache-instances", Type = typeof(int))]
		public int CacheInstances
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "override", Type = typeof(string))]
		public string Override
		{
			get;
			set;
		}

		/// <summary>
		/// TaskDefinitionMapper accepts only an empty value, "CurrentScope" or "All" here, compared
		/// case-sensitively; any other text makes mapping throw.
		/// </summary>
		[XmlAttribute(AttributeName = "scope", Type = typeof(string))]
		public string Scope
		{
			get;
			set;
		}

		[XmlArray(
			ElementName = "parameters",
			Namespace = GameSerializer.NAMESPACE_TASK,
			IsNullable = false
		)]
		[XmlArrayItem(
			ElementName = "parameter",
			Namespace = GameSerializer.NAMESPACE_TASK
		)]
		public List<TaskParameterDefinitionDto> Parameters;
		
		/// <summary>
		/// May be absent; the mapper then gives the task a null resource.
		/// </summary>
		[XmlElement(
			ElementName = "resource",
			Namespace = GameSerializer.NAMESPACE_TASK
		)]
		public TaskResourceDefinitionDto Resources;

		/// <summary>
		/// Mapped without a null check, so a task lacking a task-group element fails inside
		/// SubTaskGroupDefinitionMapper.
		/// </summary>
		[XmlElement(
				ElementName = "task-group",
				Namespace = GameSerializer.NAMESPACE_TASK
			)]
		public SubTaskGroupDefinitionDto SubTask;
	}
}
