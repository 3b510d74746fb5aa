/*
 * Named task parameter whose Value can be changed, backed by its TaskParameterDefinition.
 */
using Calnorex.Commons;
using Calnorex.Commons.Models.Tasks.Definitions;

namespace Calnorex.Commons.Tasks.Parameter
{
	public interface ITaskParameter
	{
		string Name { get; }
		object Value { get; set; }
		TaskParameterDefinition Definition { get; }
	}
}
