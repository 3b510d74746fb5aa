using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// Builds the tasks of the task scripts by name and runs them on the task manager. The values
	/// given for a task's parameters are a parameter list, a parameter list definition, or any
	/// object whose public properties or fields (a tuple's items, an anonymous object's members)
	/// hold them. Values go to the parameter of the same name, ignoring case; from an object, the
	/// values whose name the task does not declare fill its other parameters in declaration order.
	/// </summary>
	public class TaskConfiguredManager
	{
		public TaskManager TaskManager { get; set; }

		public TaskStatus Execute(string name, object parameters)
		{
			return Execute(name, parameters, string.Empty);
		}

		public TaskStatus Execute(string name, object parameters, string scope)
		{
			TaskContainer task = Create(name, parameters);
			task.GetStatus().SetParameters(task.Parameters);
			return TaskManager.Execute(task, scope);
		}

		/// <summary>
		/// Throws ArgumentException for a task name the scripts do not define, or a subtask that
		/// refers to a parameter its task does not declare.
		/// </summary>
		public TaskContainer Create(string name, object parameters)
		{
			TaskDefinition definition = SettingsModel.Instance.GetSettings<TaskSettings>().GetDefinition(name);
			TaskParameterList taskParameters = CreateParameters(definition, parameters);
			ISubTask root = CreateSubTask(definition, definition.SubTaskDefinition, taskParameters);

			TaskResourceResolver resolver = null;
			if (definition.TaskResourceDefinition != null)
			{
				resolver = new TaskResourceResolver(definition.TaskResourceDefinition.Name,
					CreateSubTaskParameters(definition, definition.TaskResourceDefinition.Properties, taskParameters));
			}
			return new TaskContainer(definition, root, taskParameters, resolver);
		}

		#region Parameters
		private TaskParameterList CreateParameters(TaskDefinition definition, object values)
		{
			var parameters = new TaskParameterList();
			foreach (TaskParameterDefinition parameterDefinition in definition.TaskParameterListDefinition.GetValues())
			{
				parameters.AddParameter(new TaskParameter(parameterDefinition));
			}

			List<TaskParameter> free = parameters.Parameters.Values.ToList();
			var unnamed = new List<object>();
			foreach (KeyValuePair<string, object> value in GetValues(values))
			{
				TaskParameter parameter = free.Find(p => string.Equals(p.Name, value.Key, StringComparison.OrdinalIgnoreCase));
				if (parameter != null)
				{
					parameter.Value = value.Value;
					free.Remove(parameter);
				}
				else
				{
					unnamed.Add(value.Value);
				}
			}
			if (!(values is TaskParameterList || values is TaskParameterListDefinition))
			{
				for (int i = 0; i < unnamed.Count && i < free.Count; i++)
				{
					free[i].Value = unnamed[i];
				}
			}
			return parameters;
		}

		private static IEnumerable<KeyValuePair<string, object>> GetValues(object values)
		{
			if (values == null)
			{
				return Enumerable.Empty<KeyValuePair<string, object>>();
			}
			if (values is TaskParameterList)
			{
				return ((TaskParameterList)values).Parameters.Values.Select(p => new KeyValuePair<string, object>(p.Name, p.Value));
			}
			if (values is TaskParameterListDefinition)
			{
				return ((TaskParameterListDefinition)values).GetValues().Select(p => new KeyValuePair<string, object>(p.Name, p.Value));
			}
			Type type = values.GetType();
			IEnumerable<KeyValuePair<string, object>> properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.GetIndexParameters().Length == 0).OrderBy(p => p.MetadataToken)
				.Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(values, null)));
			IEnumerable<KeyValuePair<string, object>> fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken)
				.Select(f => new KeyValuePair<string, object>(f.Name, f.GetValue(values)));
			return properties.Concat(fields);
		}

		/// <summary>
		/// A reference becomes a parameter that reads and writes the task's own one; a fixed value
		/// becomes a parameter of its own.
		/// </summary>
		private Dictionary<string, ITaskParameter> CreateSubTaskParameters(TaskDefinition definition, List<AbstractTaskParameterDefinition> parameterDefinitions, TaskParameterList taskParameters)
		{
			var parameters = new Dictionary<string, ITaskParameter>();
			foreach (AbstractTaskParameterDefinition parameterDefinition in parameterDefinitions)
			{
				var reference = parameterDefinition as SubTaskParameterRefDefinition;
				if (reference != null)
				{
					parameters[reference.Name] = new TaskParameterRef(reference.Name, GetTaskParameter(definition, taskParameters, reference.Reference));
				}
				else
				{
					parameters[parameterDefinition.Name] = new TaskParameter((TaskParameterDefinition)parameterDefinition);
				}
			}
			return parameters;
		}

		private static TaskParameter GetTaskParameter(TaskDefinition definition, TaskParameterList taskParameters, string name)
		{
			if (!taskParameters.HasParameter(name))
			{
				throw new ArgumentException(string.Format("Task [{0}] does not declare the parameter [{1}] that it refers to", definition.Name, name));
			}
			return taskParameters.GetParameter(name);
		}
		#endregion

		private ISubTask CreateSubTask(TaskDefinition definition, AbstractSubTaskDefinition subTaskDefinition, TaskParameterList taskParameters)
		{
			var groupDefinition = subTaskDefinition as SubTaskGroupDefinition;
			if (groupDefinition == null)
			{
				var parameters = CreateSubTaskParameters(definition, ((SubTaskDefinition)subTaskDefinition).Parameters, taskParameters);
				return (ISubTask)Activator.CreateInstance(subTaskDefinition.Type, parameters);
			}

			var group = (AbstractSubTaskGroup)Activator.CreateInstance(groupDefinition.Type);
			foreach (AbstractSubTaskDefinition child in groupDefinition.SubTasks)
			{
				group.AddSubTask(CreateSubTask(definition, child, taskParameters));
			}
			if (groupDefinition.ConditionalParamName != null)
			{
				group.Condition = GetTaskParameter(definition, taskParameters, groupDefinition.ConditionalParamName);
				group.ConditionNegated = groupDefinition.ConditionalNegated;
			}
			return group;
		}
	}
}
