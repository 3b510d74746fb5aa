/*
 * Small part model that shows only a unit's level: it holds a level, a unit definition and a view
 * definition and offers one ICardLevelModel sub-model. Whether the unit can level, its maximum and
 * view levels, and its rarity are all read from the item facade by the definition's code on each
 * access, so they follow the facade's current data.
 */
using Calnorex.Commons.Injection;
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.UI;
using Calnorex.Commons.UI.Parts;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.UI.Parts.Cards
{
    public class UnitLevelModel : IUIPartModel
    {
        public int UnitLevel { get; private set; }

        /// <summary>
        /// Resolved from the injection context on every read instead of once, so each property call
        /// does a fresh lookup.
        /// </summary>
        private GameItemFacade ItemFacade
        {
            get
            {
                return Context.Instance.GetObject<GameItemFacade>("itemFacade");
            }
        }

        /// <summary>
        /// The level is stored as given and not checked against UnitMaxLevel.
        /// </summary>
        public UnitLevelModel(int level, UnitDefinition definition, ViewDefinition ViewDefinition)
        {
            this.UnitLevel = level;
            this.Definition = definition;
            this.ViewDefinition = ViewDefinition;
            decorators = new Dictionary<Type, object>()
            {
                { typeof(ICardLevelModel), new UI.Parts.Cards.Decorator.UnitLevelModelDecorator(this) },
            };
        }

        public bool CanImproveLevels
        {
            get { return ItemFacade.HasLeveler(Definition.Code); }
        }

        public string UnitName
        {
            get { return ViewDefinition.Name; }
        }

        public int UnitMaxLevel
        {
            // -1 when the unit has no leveler, the same marker UnitCardModel uses.
            get { return CanImproveLevels ? ItemFacade.GetUnitMaxLevel(Definition.Code) : -1; }
        }

        public int UnitViewLevel
        {
            get { return ItemFacade.GetUnitViewLevel(Definition.Code); }
        }

        public RarityCategory RarityCategory
        {
            get { return ItemFacade.GetRarityCategory(Definition.Code); }
        }

        public UnitDefinition Definition { get; private set; }
        public ViewDefinition ViewDefinition { get; private set; }
        /// <summary>
        /// Set in the constructor with only the level sub-model; any other interface type is
        /// reported absent.
        /// </summary>
        protected Dictionary<Type, object> decorators;

        #region IUIPartModel

        public bool HasModel<T>()
        {
            return decorators.ContainsKey(typeof(T));
        }

        public virtual T GetModel<T>()
        {
            // Throws KeyNotFoundException for an unregistered type.
            return (T)decorators[typeof(T)];
        }

        public bool TryGetModel<T>(out T model)
        {
            object result;
            model = default(T);
            // On a miss the out value stays default(T), which is null for interface types.
            if (decorators.TryGetValue(typeof(T), out result))
            {
                model = (T)result;
                return true;
            }
            return false;
        }
        #endregion
    }
}
