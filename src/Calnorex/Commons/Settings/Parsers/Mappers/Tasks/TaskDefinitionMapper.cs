/*
 * Assembles a TaskDefinition from a task DTO. Parameters go through TaskParameterDefinitionMapper,
 * the task-group tree through SubTaskGroupDefinitionMapper, the optional resource through
 * TaskResourceDefinitionMapper, and the scope text through GetTaskScope.
 */
using Calnorex.Commons.Models.Tasks;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Commons.Settings.Parsers.Mappers;


namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks
{
	public class TaskDefinitionMapper : IMapper<TaskDefinition, TaskDefinitionDto, TaskParameterListDefinition, AbstractSubTaskDefinition>
	{
		/// <see cref="IMapper.Map"/>
		public virtual TaskDefinition Map(TaskDefinitionDto source, TaskParameterListDefinition taskListParameterDefinition, AbstractSubTaskDefinition subTaskDefinition)
		{
			var parameterDefinitionMapper = MapperFactory.Get<TaskParameterDefinitionMapper>();
			TaskParameterListDefinition taskParameterDefinition = parameterDefinitionMapper.Map(source.Parameters);
            var subTaskDefinitionMapper = MapperFactory.Get<SubTaskGroupDefinitionMapper>();
			
			// The task-group element is mapped with no null check, so every task needs one.
			AbstractSubTaskDefinition subTask = subTaskDefinitionMapper.Map(source.SubTask);
			TaskResourceDefinition resource;
			if(source.Resources != null) {
				var taskResourceMapper = MapperFactory.Get<TaskResourceDefinitionMapper>();
				resource = taskResourceMapper.Map(source.Resources);
			}
			else {
				resource = null;
			}
	
			// CacheInstances is passed through as read, with no range check.
			return new TaskDefinition(source.Name, GetTaskScope(source.Scope), source.CacheInstances, taskParameterDefinition, subTask, resource);
		}

		/// <summary>
		/// Example: null, "" and "CurrentScope" give CurrentScope, "All" gives All, and "all" or
		/// "Global" throw, since the text is compared with the enum member names, case-sensitively.
		/// </summary>
		private TaskScope GetTaskScope(string source)
		{
			if(string.IsNullOrEmpty(source) || source == TaskScope.CurrentScope.ToString())
			{
				return TaskScope.CurrentScope;
			}
			if(source == TaskScope.All.ToString())
			{
				return TaskScope.All;
			}
			throw new System.ArgumentException("TaskDefinitionMapper: The scope: " + source +" configured is invalid option.");
		}
	}
}
