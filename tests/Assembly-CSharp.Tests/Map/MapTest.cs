using System.Collections;
using System.IO;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Daos.Racks;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Settings;
using Calnorex.Game.Loading;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;

namespace AssemblyCSharp.Tests.Map
{
	/// <summary>
	/// The game's shipped settings and context, with the missions of the map in the player's rack
	/// as the world's load leaves them.
	/// </summary>
	public abstract class MapTest : CoreTest
	{
		public const int Camp = 10001;
		public const int Tower = 10002;
		public const int Castle = 10003;
		public const int ShipMission = 20001;

		protected readonly Context context;

		protected MapTest()
		{
			var task = new GameSettingsLoadingTask();
			task.SetUp();
			Run(task.Update());
			context = Load(File.ReadAllText(Path.Combine(ShippedResources, "Data", "context.xml")));
			ItemFactory factory = context.GetObject<ItemFactory>("itemFactory");
			foreach (MissionDefinition mission in SettingsModel.Instance.GetSettings<MapSettings>().GetMissions())
			{
				context.GetObject<IRackDao>("rackDao").Insert(factory.CreateItem(mission.ItemId, mission.Code, null));
			}
		}

		/// <summary>
		/// Runs a coroutine to its end, with the coroutines it yields, as the engine does.
		/// </summary>
		protected static void Run(IEnumerator steps)
		{
			while (steps.MoveNext())
			{
				if (steps.Current is IEnumerator)
				{
					Run((IEnumerator)steps.Current);
				}
			}
		}
	}
}
