using System;
using Calnorex.Commons.Matchers.Operators;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Matchers
{
	/// <summary>
	/// Maps an operator's name ("lt", "ge", ... in any case) to the operator; no name is "eq".
	/// </summary>
	public class RelationalOperatorMapper<T> : IMapper<IRelationalOperator<T>, string> where T : IComparable<T>
	{
		public IRelationalOperator<T> Map(string name)
		{
			OperatorType type = string.IsNullOrEmpty(name) ? OperatorType.Eq : OperatorType.GetByName(name.ToLowerInvariant());
			if (type == null)
			{
				throw new ArgumentException("Unknown operator " + name);
			}
			return new RelationalOperator<T>(type);
		}
	}
}
