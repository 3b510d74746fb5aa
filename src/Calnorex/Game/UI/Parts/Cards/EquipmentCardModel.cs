/*
 * Wraps an equipment definition as a card part model that offers one sub-model, the level model
 * keyed by ICardLevelModel, through a type-keyed decorator dictionary. Level is read from the view
 * definition's level table, and MaxLevel and ViewLevel simply return the same value. Rarity is
 * looked up through the item facade by the equipment code on each read.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.UI;
using Calnorex.Commons.UI.Parts;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.UI.Parts.Cards
{
    public class EquipmentCardModel : IUIPartModel
    {
        public EquipmentCardModel(EquipmentDefinition definition)
        {
            this.Definition = definition;
            // This dictionary is the only source for HasModel, GetModel and TryGetModel; any
            // interface not added here is reported as absent.
            decorators = new Dictionary<Type, object>()
            {
                { typeof(ICardLevelModel), new UI.Parts.Cards.Decorator.EquipmentLevelModelDecorator(this) },
            };
        }

        public int Level
        {
            get
            {
                // Uses the entry at index 1 of Levels; a null ViewLevel there falls back to level
                // 1.
                var level = this.Definition.ViewDefinition.Levels[1].ViewLevel;
                return level == null ? 1 : this.Definition.ViewDefinition.Levels[1].ViewLevel.Value;
            }
        }

        public int MaxLevel
        {
            get { return Level; }
        }

        public int ViewLevel
        {
            get { return Level; }
        }

        public RarityCategory RarityCategory
        {
            // The item facade is resolved from the injection context on every read, not cached.
            get { return Context.Instance.GetObject<GameItemFacade>("itemFacade").GetRarityCategory(Definition.Code); }
        }

        public EquipmentDefinition Definition { get; private set; }

        #region IUIPartModel

        protected Dictionary<Type, object> decorators;

        public bool HasModel<T>()
        {
            return decorators.ContainsKey(typeof(T));
        }

        public virtual T GetModel<T>()
        {
            // Throws KeyNotFoundException when T was never registered; check with HasModel or use
            // TryGetModel when the sub-model may be missing.
            return (T)decorators[typeof(T)];
        }

        public bool TryGetModel<T>(out T model)
        {
            object result;
            model = default(T);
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
