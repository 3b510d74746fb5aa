using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	/// <summary>
	/// Base of the mappers of one kind of unlock condition.
	/// </summary>
	public abstract class UnlockConditionMapper<T> : IMapper<IUnlockCondition, IUnlockConditionDto> where T : IUnlockConditionDto
	{
		public IUnlockCondition Map(IUnlockConditionDto dto)
		{
			return Map((T)dto);
		}

		protected abstract IUnlockCondition Map(T dto);
	}
}
