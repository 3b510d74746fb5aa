/*
 * Card model for spells. The first Create copies the code, name and icon from the definitions, and
 * the second Create adds lock state, button type and unlock level on top. Id is the spell's view
 * name, and GetLocReplaceObject exposes the name, stock and unlock level as text values.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Cards;

namespace Commons.Game.Models.Cards
{
	/// <summary>
	/// Defines a spell card.
	/// </summary>
	public class SpellCard : ICard
	{
		public SpellCard()
		{
		}

		public virtual string ViewPrefab
        {
            // Locked cards use a separate prefab whatever their stock is.
            get { return Locked ? "Popups/LockedSpellCard" : "Popups/SpellCard"; }
		}

		public string Id
		{
			get
			{
				return SpellName;
			}
		}

        public int ItemCode { get; protected set; }

        public string SpellName { get; protected set; }

		public int CurrentStock { get; protected set; }

		public string IconName { get; protected set; }

		public bool Locked { get; protected set; }

        /// <summary>
        /// Set only by the second Create; otherwise it keeps the enum's default value.
        /// </summary>
        public ButtonType Button { get; protected set; }

        public string TextId { get; protected set; }

        public int UnlockLevel { get; protected set; }

        /// <param name="currentStock">Number of available spells</param>
		public static SpellCard Create(SpellDefinition spellDefinition, ViewDefinition viewDefinition, int currentStock)
		{
			var card = new SpellCard();
			card.ItemCode = spellDefinition.Code;
			card.SpellName = viewDefinition.Name;
			card.CurrentStock = currentStock;
			card.IconName = viewDefinition.IconName;
            card.UnlockLevel = 0;
			return card;
        }

		// Used to build trainUnitsPopup
        public static SpellCard Create(SpellDefinition unitDefinition, ViewDefinition viewDefinition, int unlockLevel, bool locked, ButtonType type)
		{
            // Stock is 0 on this path, so unitCount shows "0"; the UnlockLevel of 0 set inside is
            // overwritten below.
            var card = Create(unitDefinition, viewDefinition, 0);
            card.Locked = locked;
            card.Button = type;
            card.UnlockLevel = unlockLevel;

			return card;
		}

        public virtual Dictionary<string, object> GetLocReplaceObject()
        {
            var replaceObjects = new Dictionary<string, object>();

            replaceObjects.Add("spellName", SpellName);
            // Values go in as strings, e.g. a stock of 3 becomes "3".
            replaceObjects.Add("unitCount", CurrentStock.ToString());
            replaceObjects.Add("unlockLevel", UnlockLevel.ToString());

            return replaceObjects;
        }
	}
}
