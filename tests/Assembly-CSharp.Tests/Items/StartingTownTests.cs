using System.Collections;
using System.Linq;
using AssemblyCSharp.Tests.Profiles;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Counters;
using Calnorex.Commons.Settings.Grids;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Settings.Locks;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Timers;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Loading;
using Xunit;

namespace AssemblyCSharp.Tests.Items
{
	public class StartingTownTests : EngineTest
	{
		/// <summary>
		/// Runs a coroutine to its end, with the coroutines it yields, as the engine does.
		/// </summary>
		private static void Run(IEnumerator steps)
		{
			while (steps.MoveNext())
			{
				if (steps.Current is IEnumerator)
				{
					Run((IEnumerator)steps.Current);
				}
			}
		}

		/// <summary>
		/// The settings loading task reads the starting town's grid, views, counters and items.
		/// </summary>
		[Fact]
		public void TheStartingTownsSettingsLoadAtStart()
		{
			var task = new GameSettingsLoadingTask();
			task.SetUp();
			Run(task.Update());

			SettingsModel model = SettingsModel.Instance;
			Assert.Equal(40, model.GetSettings<GridSettings>().GetDefinition(1).Dimension.Width);
			Assert.Equal("ProducerController", model.GetSettings<ViewSettings>().GetViewDefinition(1101).Controller);
			Assert.Equal(1, model.GetSettings<CounterSettings>().GetCounterDefinition(5050).InitialValue);
			InitialItemSettings town = model.GetSettings<InitialItemSettings>();
			Assert.Equal(20, town.GridItems.Count);
			Assert.All(town.GridItems, item => Assert.True(model.GetSettings<ViewSettings>().HasViewDefinition(item.Code)));
		}
	}
}
