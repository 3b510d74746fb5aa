/*
 * Builds views for the town-grid items that have a view definition in the view settings, then
 * announces that they are ready. SetUp puts the game state into town mode. Update then walks the
 * items that GetVisualItems filters from every grid and asks the item view factory to create a
 * view for each one, yielding after each. When the walk ends, it dispatches
 * InitialItemsReadyEventArgs through the event manager.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Events;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Racks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Events;

namespace Calnorex.Game.Loading
{
	public class GameCreateTownItemsTask: BaseLoadingTask
	{
		#region Private constants
		private const int MaxLoadingViews = 10;
		#endregion

		#region Constructors
		/// <summary>
		/// Passes a fixed weight of 1 to the base task; unlike the other tasks here, this
		/// constructor takes no weight argument.
		/// </summary>
		public GameCreateTownItemsTask() : base(1f)
		{ }
		#endregion

		#region Protected properties overrides BaseLoadingTask
		public override bool RequiresContext
		{
			get { return true; }
		}
		#endregion

		#region Private properties
		[Inject]
		private IGridService GridService { get; set; }

		[Inject]
		private IRackService RackService { get; set; }

		[Inject]
		private ItemViewFactory ItemViewFactory { get; set; }

		[Inject]
		private GameState GameState { get; set; }

		[Inject]
		private BasicEventManager EventManager { get; set; }
		#endregion


		#region Abstract methods implementations LoadingTask
		public override void SetUp()
		{
			GameState.Current = GameMode.Town;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Lazily yields, grid by grid, only the items whose code has a view definition, silently
		/// skipping the rest. Because it is an iterator, the settings and grids are read on the
		/// first MoveNext, not when the method is called.
		/// </summary>
		public IEnumerable<Item> GetVisualItems()
		{
			ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();

			foreach (IGrid grid in this.GridService.GetGrids())
			{
				foreach (Item item in grid.GetItems())
				{
					if (viewSettings.HasViewDefinition(item.Code))
					{
						yield return item;
					}
				}
			}
		}
		#endregion


		#region Other methods
		public override IEnumerator Update()
		{
			bool loadingAsync = false;
			if (loadingAsync)
			{
				IActorController dummy = null;

				IEnumerator<Item> items = this.GetVisualItems().GetEnumerator();

				List<IEnumerator> loadingViews = new List<IEnumerator>();
				List<IEnumerator> toRemove = new List<IEnumerator>();

				bool eof = false;
				do
				{
					foreach (IEnumerator loadingView in loadingViews)
					{
						if (!loadingView.MoveNext())
						{
							toRemove.Add(loadingView);
						}
					}
					yield return null;

					if (toRemove.Count > 0)
					{
						foreach (IEnumerator finishedView in toRemove)
						{
							loadingViews.Remove(finishedView);
						}
						toRemove.Clear();
					}

					while (loadingViews.Count < MaxLoadingViews && !eof)
					{
						if (items.MoveNext())
						{
							loadingViews.Add(this.ItemViewFactory.CreateViewAsync(items.Current.Id));
						}
						else
						{
							eof = true;
						}
					}
				}
				while (loadingViews.Count > 0);
			}
			else
			{
				// Creates one view per visual item and yields after each, so N visual items mean N
				// suspensions before the ready event; with none, Update goes straight to the
				// dispatch.
				foreach (Item item in this.GetVisualItems())
				{
					this.ItemViewFactory.CreateView(item.Id);
					yield return null;
				}
			}

			//Send event to signal that Items were created
			this.EventManager.Dispatch(this, new InitialItemsReadyEventArgs());
		}
		#endregion

	}
}
