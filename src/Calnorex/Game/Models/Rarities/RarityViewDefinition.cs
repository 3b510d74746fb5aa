using UnityEngine;
using Calnorex.Game.Models.Capabilities.Rarities;

namespace Calnorex.Game.Models.Rarities
{
    /// <summary>
    /// The colours a rarity is shown in: its own, and those of the units, runes, rune icons and
    /// texts of that rarity.
    /// </summary>
    public class RarityViewDefinition
    {
        public RarityViewDefinition(string id, Color color, Color unitColor, Color runeColor, Color runeIconColor, Color textColor)
        {
            Id = id;
            Color = color;
            UnitColor = unitColor;
            RuneColor = runeColor;
            RuneIconColor = runeIconColor;
            TextColor = textColor;
        }

        public string Id { get; private set; }

        public RarityCategory Category
        {
            get { return RarityCategory.GetById(Id); }
        }

        public Color Color { get; private set; }

        public Color UnitColor { get; private set; }

        public Color RuneColor { get; private set; }

        public Color RuneIconColor { get; private set; }

        public Color TextColor { get; private set; }
    }
}
