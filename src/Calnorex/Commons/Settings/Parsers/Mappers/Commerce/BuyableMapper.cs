/*
 * Maps a buyable DTO into a Buyable holding its buy methods: first a default method from the
 * top-level cost, reward and lock, then one for each listed buy method. Each method is built by
 * MapBuyMethod through the cost, reward and lock mappers.
 */
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Settings.Parsers.Dtos.Commerce;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Commerce
{
	/// <summary>
	/// "buyable": the cost, reward and lock written on it are its default buy method; each
	/// "buyMethod" is another, by its name.
	/// </summary>
	public class BuyableMapper : IMapper<Buyable, BuyableDto>
	{
		public Buyable Map(BuyableDto dto)
		{
			var buyable = new Buyable();
			// A lock alone adds no default method; only a cost or a reward does.
			if (dto.Cost != null || dto.Reward != null)
			{
				buyable.AddBuyMethod(MapBuyMethod(BuyMethod.DefaultName, dto.Cost, dto.Reward, dto.Lock));
			}
			if (dto.BuyMethod != null)
			{
				foreach (BuyMethodDto method in dto.BuyMethod)
				{
					// A method without a name also gets the default name.
					buyable.AddBuyMethod(MapBuyMethod(method.Name ?? BuyMethod.DefaultName, method.Cost, method.Reward, method.Lock));
				}
			}
			return buyable;
		}

		private static BuyMethod MapBuyMethod(string name, CostDto cost, RewardDto reward, LockDto lockDto)
		{
			// Null parts are passed to the mappers as they are.
			return new BuyMethod(name)
			{
				Cost = MapperFactory.Get<CostMapper>().Map(cost),
				Reward = MapperFactory.Get<RewardMapper>().Map(reward),
				Lock = MapperFactory.Get<LockMapper>().Map(lockDto)
			};
		}
	}
}
