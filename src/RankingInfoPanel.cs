/*
 * Panel that shows the arena categories grouped by type. Init builds the grid from the arena
 * settings, creating one InfoItem row for each distinct category Type in the order the types first
 * appear. Each row collects all categories of its type. Each row then receives its list together
 * with the user's current category from the arena facade. OnActive gives the scroll view a
 * horizontal push.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Models;

using System.Collections.Generic;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Settings.Arena;

public class RankingInfoPanel : PopupPanel
{
	public UnityEngine.GameObject InfoItem;
	
	protected UIGrid itemsGrid;
    protected UIScrollView scrollView;
	
    private ArenaSettings arenaSettings;
		
	public override bool RequiresContext {
		get{return false;}
	}

	protected override void Init()
    {
		base.Init();
		
		SetupGrid();
	}

	public override void OnActive()
	{
		// scrollView is assigned in SetupGrid during Init, so Init must have run before
		// activation; each activation applies momentum 2 on x.
		scrollView.currentMomentum = new UnityEngine.Vector3(2.0F, 0, 0);
	}

	#region private methods

	private void SetupGrid()
	{
		this.arenaSettings = SettingsModel.Instance.GetSettings<ArenaSettings>();
        IEnumerable<CategoryDefinition> categories = this.arenaSettings.GetCategories();

		var dictCategories = new Dictionary<string, List<CategoryDefinition>>();
		var dictSlotViews = new Dictionary<string, RankingInfoSlotView>();
		
		scrollView = UnityUtils.GetComponentByName<UIScrollView>(this.gameObject, "holder");
		itemsGrid = UnityUtils.GetComponentByName<UIGrid>(this.gameObject, "holder/grid");
		
        foreach (var category in categories)
        {
			// The first category of a type creates a row; later ones only join that row's list.
			// For example, types A, A, B give two rows, A holding two categories.
			if (!dictCategories.ContainsKey(category.Type))
			{
				dictCategories.Add(category.Type, new List<CategoryDefinition> { category });

				var itemCurrent = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.InfoItem);
				var itemView = itemCurrent.GetComponent<RankingInfoSlotView>();
				dictSlotViews.Add(category.Type, itemView);

				UnityUtils.AttachToParent(itemCurrent.transform, itemsGrid.transform);
			}
			else
			{
				dictCategories[category.Type].Add(category);
			}
        }
		
		// Flagged after all rows are attached, so the grid lays them out together.
		itemsGrid.repositionNow = true;

		var facade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
		var userCurrentCategory = facade.GetCurrentCategory();
		
		foreach (var cat in dictSlotViews.Keys)
		{
			// Each row receives only its own type's categories, and every list holds at least one
			// entry.
			dictSlotViews[cat].SetupData(dictCategories[cat], userCurrentCategory);
		}
		
		// Reset once the rows exist, so the scroll bounds include them.
		scrollView.ResetPosition();
	}

	#endregion
}
