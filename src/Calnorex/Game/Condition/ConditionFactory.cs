/*
 * Builds conditions from definitions. Each one is looked up in Context by its name and given a
 * copied properties dictionary, its Invert flag and an ID. Two or more definitions are wrapped in
 * a group condition that needs every child met. One definition gives a single condition, and an
 * empty list gives null.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Models.Condition;

namespace Calnorex.Game.Condition
{
	public class ConditionFactory
	{
		private static int count;
		
		public AbstractCondition BuildCondition(ConditionDefinition def)
		{
			AbstractCondition condition = Context.Instance.GetObject<AbstractCondition>(def.Name);
			condition.Properties = new Dictionary<string, Calnorex.Commons.Models.Tasks.Definitions.TaskParameterDefinition>(def.Properties);
			condition.Invert = def.Invert;
			// The counter is static, so IDs keep rising across all factory instances: 0, 1, 2 and
			// so on.
			condition.ID = count++;
			return condition;
		}
		
		public AbstractCondition BuildCondition(List<ConditionDefinition> definitions)
		{
			AbstractCondition condition;
			
			if(definitions.Count>1)
			{
				GroupCondition group = (GroupCondition)Context.Instance.GetObject<AbstractCondition>("groupCondition");
				
				AbstractCondition single;
				foreach(ConditionDefinition d in definitions)
				{
					single= BuildCondition(d);
					group.Add(single);
				}
					
				condition = group;
			}
			else if(definitions.Count==1)
				condition = BuildCondition(definitions[0]);
			else
				condition = null;
			
			return condition;
		}
	}
	
}
