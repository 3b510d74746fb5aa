/*
 * Maps a sub-task group DTO into a SubTaskGroupDefinition by mapping each child in order. Plain
 * sub-tasks go through SubTaskDefinitionMapper with their own Properties, and nested groups go
 * through this same mapper, so trees of any depth are built by recursion.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Settings.Parsers.Mappers;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Tasks
{
	public class SubTaskGroupDefinitionMapper : IMapper<SubTaskGroupDefinition, SubTaskGroupDefinitionDto>
	{
		/// <see cref="IMapper.Map"/>
		public SubTaskGroupDefinition Map(SubTaskGroupDefinitionDto source)
        {
			var subTaskDefinitionMapper = MapperFactory.Get<SubTaskDefinitionMapper>();
			var subTaskGroupDefinitionMapper = MapperFactory.Get<SubTaskGroupDefinitionMapper>();
			var subTasks = new List<AbstractSubTaskDefinition>();
			AbstractSubTaskDefinition subTask;
			SubTaskDefinitionDto subTaskDto;
			SubTaskGroupDefinitionDto subTaskGroupDto;
			// source and its SubTasks list must be non-null; TaskDefinitionMapper passes the
			// task-group element straight here.
			foreach (var subTask1 in source.SubTasks)
            {
				// Every child that is not a SubTaskDefinitionDto is treated as a group.
				if (subTask1 is SubTaskDefinitionDto)
				{
					subTaskDto = subTask1 as SubTaskDefinitionDto;
					subTask = subTaskDefinitionMapper.Map(subTaskDto, subTaskDto.Properties);
				}
				else
				{
					subTaskGroupDto = subTask1 as SubTaskGroupDefinitionDto;
					subTask = subTaskGroupDefinitionMapper.Map(subTaskGroupDto);
				}
				subTasks.Add(subTask);
			}
			
			// The group's own type is resolved only after all children are mapped, so an error in
			// any child surfaces before an unknown group type does.
			var subTaskType = ReflectionHelper.GetCustomType(source.Type);
			
			if (subTaskType==null)
			{
				throw new System.ArgumentException("SubTaskGroupDefinitionMapper: type " + source.Type +" not found.");
			}

			return new SubTaskGroupDefinition(subTaskType, subTasks);
		}
	}
}
