/*
 * Builds and opens the character-selector popup that lists units as cards, and answers how many
 * units are unlocked, locked or in stock. Enter walks the unit definitions, skips enemy-only units
 * and heroes, splits the rest into unlocked and locked cards, sorts each group and adds the
 * unlocked ones first. The unlocked and locked counts are cached in two fields that Enter fills as
 * a side effect, and the getters compute them through RefreshUnitsCount only while the cache still
 * holds -1.
 */
using Calnorex.Commons.Facades;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Tutorial.Combat;
using Calnorex.Game.UI.Parts.Cards;
using System.Collections.Generic;

namespace Calnorex.Game.Facades.WarTemples
{
	public class WarTempleFacade : BaseFacade
	{

		/******************************
		/        SERVICES
		/*****************************/

		private PopupManager PopupManager { get; set; }

		private GameItemFacade ItemFacade { get; set; }

		private TutorialCombatReporter TutorialCombatReporter { get; set; }

		private UnitFacade UnitFacade { get; set; }




		/******************************
		/        METHODS
		/*****************************/
		
		public void Enter()
		{
			var combatSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
			var warTempleSortSettings = SettingsModel.Instance.GetSettings<ItemSortSettings>();
			var unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
			
			var unitsPopup = PopupManager.Create<CharacterSelectorPopup>("CharSelector");
			unlockedUnitsCount = 0;
			lockedUnitsCount = 0;

			// get definitions
			int totalUnitsCount = 0;
			var unlockedUnits = new List<ICardStockable>();
			var lockedUnits = new List<ICardStockable>();
			foreach (var unitDefinition in unitSettings.GetUnitsDefinitions())
			{
				if (!unitDefinition.OnlyEnemy && !UnitFacade.IsHero(unitDefinition.Code))
				{
					totalUnitsCount += ItemFacade.GetItemStockQuantityByCode(unitDefinition.Code);
					var viewDefinition = ItemFacade.GetViewDefinition(unitDefinition.Code);
					if (UnitFacade.IsUnitUnlocked(unitDefinition.Code))
					{
						unlockedUnits.Add(CreateUnitCardModel(unitDefinition, viewDefinition));
					}
					else
					{
						lockedUnits.Add(CreateUnitCardModel(unitDefinition, viewDefinition));
					}
				}
			}

			// sort by priority & rarity
			unlockedUnits.Sort(warTempleSortSettings.CardsSorter);
			lockedUnits.Sort(warTempleSortSettings.CardsSorter);

			unlockedUnitsCount = unlockedUnits.Count;
			lockedUnitsCount = lockedUnits.Count;

			// fill popup
			foreach (var model in unlockedUnits)
			{
				unitsPopup.AddCardModel(model);
			}
			foreach (var model in lockedUnits)
			{
				unitsPopup.AddCardModel(model);
			}

			// show
			if (totalUnitsCount > 0)
			{
				// Shown only when the summed stock of the listed units is above zero; otherwise
				// the tutorial reporter is told the temple is empty and the built popup is not
				// shown.
				PopupManager.Show(unitsPopup);
			}
			else
			{
				TutorialCombatReporter.WarTempleIsEmpty();
			}
		}

		/// <summary>
		/// All cards are blue-team with an Invoke button; only the mode differs, Info for unlocked
		/// units and Locked for the rest.
		/// </summary>
		private ICardStockable CreateUnitCardModel(UnitDefinition unitDefinition, Commons.Models.Views.Definitions.ViewDefinition viewDefinition)
		{
			if (UnitFacade.IsUnitUnlocked(unitDefinition.Code))
			{
				return new UnitCardModel(unitDefinition, viewDefinition, Team.Blue, ButtonType.Invoke, StockableCardMode.Info);
			}
			else
			{
				return new UnitCardModel(unitDefinition, viewDefinition, Team.Blue, ButtonType.Invoke, StockableCardMode.Locked);
			}
		}
		/// <summary>
		/// Unlike Enter, heroes are not skipped here, so their stock is part of this total.
		/// </summary>
		public int GetWarTempleUnitsStock() {
			var unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
			
			int totalUnitsCount = 0;
			foreach (var unitDefinition in unitSettings.GetUnitsDefinitions())
			{
				if (!unitDefinition.OnlyEnemy)
				{
					totalUnitsCount += ItemFacade.GetItemStockQuantityByCode(unitDefinition.Code);
				}
			}
			return totalUnitsCount;
		}

		// because of optimization purpose we need to store this values
		int unlockedUnitsCount = -1;
		/// <summary>
		/// -1 marks both counts as not yet computed; nothing here sets them back to -1, so once
		/// filled they change only when Enter runs again.
		/// </summary>
		int lockedUnitsCount = -1;

		public int GetUnlockedUnitsCount()
		{
			if (unlockedUnitsCount < 0)
			{
				RefreshUnitsCount();
			}
			return unlockedUnitsCount;
		}

		public int GetLockedUnitsCount()
		{
			// Both counts are always set together, so the unlocked sentinel stands for both.
			if (unlockedUnitsCount < 0)
			{
				RefreshUnitsCount();
			}
			return lockedUnitsCount;
		}

		private void RefreshUnitsCount()
		{
			var unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
			unlockedUnitsCount = 0;
			lockedUnitsCount = 0;
			foreach (var unitDefinition in unitSettings.GetUnitsDefinitions())
			{
				if (!unitDefinition.OnlyEnemy && !UnitFacade.IsHero(unitDefinition.Code))
				{
					if (UnitFacade.IsUnitUnlocked(unitDefinition.Code))
					{
						++unlockedUnitsCount;
					}
					else
					{
						++lockedUnitsCount;
					}
				}
			}
		}
	}
}
