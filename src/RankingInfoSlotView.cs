/*
 * Fills one category row of the ranking info panel. For each subcategory it writes numbered name,
 * threshold and edge values and highlights the slot that matches the user's current category. It
 * then sets the shield and star sprites from the category type and refreshes the localized texts.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Settings.Arena;

using System.Collections.Generic;

public class RankingInfoSlotView : Actor
{
	public void SetupData(List<CategoryDefinition> subcategories, CategoryDefinition userCurrentCategory)
	{
		var replace = new Dictionary<string, object>();

		var arenaSettings = SettingsModel.Instance.GetSettings<ArenaSettings>();

		for (var i = 0; i < subcategories.Count; i++)
		{
			// Text keys are numbered by list position starting at 1, while the highlight lookup
			// uses the subcategory's Level in "slot{Level}".
			var slotNumber = i + 1;
			var nextCategory = arenaSettings.GetNextCategoryByPoints(subcategories[i].From);
			
			// When a category above this one's From exists, its From is shown with "UpTo";
			// otherwise, for the top category, the own From is shown with "From". For example, own
			// From 100 and next From 200 give info 200, "UpTo".
			var infoData = nextCategory == null ? subcategories[i].From : nextCategory.From;

			replace[$"name{slotNumber}"] = $"{subcategories[i].Type}{subcategories[i].Level}";
			replace[$"info{slotNumber}"] = infoData;
			replace[$"edge{slotNumber}"] = nextCategory == null ? "From" : "UpTo";

			var highlightedGo = UnityUtils.GetGameObjectByName(this.gameObject, $"slot{subcategories[i].Level}/highlighted");
			// userCurrentCategory is read for every slot, so it must not be null.
			highlightedGo.SetActive(userCurrentCategory.Code == subcategories[i].Code);
		}
		
		var categoryShield = UnityUtils.GetComponentByName<UISprite>(this.gameObject, "shieldHolder/shieldIcon");
		// The list must be non-empty; RankingInfoPanel creates each list with one category already
		// in it.
		var categoryName = subcategories[0].Type.ToString();
		categoryShield.spriteName = $"shield{categoryName}";

		this.FillStars(categoryName);

		GetComponent<LocaleFiller>().Refresh(replace);
	}
	
	#region private methods

	private void FillStars(string categoryName)
	{
		var stars = UnityUtils.GetComponentsRecursive<UISprite>(this.gameObject);

		foreach (var star in stars)
		{
			// Renamed sprites still contain "star", so a later call recolours the same sprites
			// again.
			if (star.spriteName.Contains("star"))
			{
			    star.spriteName = $"star{categoryName}";
			}
		}
	}

	#endregion

	protected override void Init()
	{
		base.Init();
	}
}
