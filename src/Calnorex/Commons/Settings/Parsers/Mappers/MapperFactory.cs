using System;
using System.Collections.Generic;

namespace Calnorex.Commons.Settings.Parsers.Mappers
{
	/// <summary>
	/// One shared instance of each mapper class, made on first use. The game puts its own
	/// subclass in place of a common mapper through Override, before the settings are parsed.
	/// </summary>
	public static class MapperFactory
	{
		private static readonly Dictionary<Type, IMapper> mappers = new Dictionary<Type, IMapper>();

		public static T Get<T>() where T : IMapper
		{
			lock (mappers)
			{
				IMapper mapper;
				if (!mappers.TryGetValue(typeof(T), out mapper))
				{
					mapper = Activator.CreateInstance<T>();
					mappers[typeof(T)] = mapper;
				}
				return (T)mapper;
			}
		}

		/// <summary>
		/// From now on Get&lt;T&gt; answers this mapper, e.g. Override&lt;RewardMapper&gt;(new
		/// GameRewardMapper()).
		/// </summary>
		public static void Override<T>(T mapper) where T : IMapper
		{
			lock (mappers)
			{
				mappers[typeof(T)] = mapper;
			}
		}
	}
}
