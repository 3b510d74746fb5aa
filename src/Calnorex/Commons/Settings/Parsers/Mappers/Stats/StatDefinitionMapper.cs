using System;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using log4net;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Stats
{
	/// <summary>
	/// Base of the mappers of the stats of the general settings: a stat's name is its unit.
	/// </summary>
	public abstract class StatDefinitionMapper
	{
		protected readonly ILog log;

		protected StatDefinitionMapper(ILog log)
		{
			this.log = log;
		}

		/// <summary>
		/// Throws for a name that is no unit.
		/// </summary>
		protected StatUnit GetUnit(string name)
		{
			StatUnit unit = StatUnit.GetByName(name);
			if (unit == null)
			{
				log.ErrorFormat("Unknown stat unit {0}", name);
				throw new ArgumentException("Unknown stat unit " + name);
			}
			return unit;
		}

		protected ITradeValue MapReward(RewardDto dto)
		{
			return dto != null ? MapperFactory.Get<RewardMapper>().Map(dto) : null;
		}
	}
}
