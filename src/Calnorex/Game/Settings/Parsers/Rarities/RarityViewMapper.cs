/*
 * Maps a rarity view DTO to a RarityViewDefinition, turning each of its five colour texts into a
 * Unity Color through ParseColor.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Rarities;
using Calnorex.Game.Settings.Parsers.Dtos.Rarities;
using UnityEngine;

namespace Calnorex.Game.Settings.Parsers.Rarities
{
    /// <summary>
    /// Mapear o objeto RarityViewDto para RarityViewDefinition
    /// </summary>
    public class RarityViewMapper : IMapper<RarityViewDefinition, RarityViewDto>
    {
        /// <summary>
        /// Mapear o objeto da classe RarityViewDto para RarityViewDefinition
        /// </summary>
        public virtual RarityViewDefinition Map(RarityViewDto dto)
        {
            var result = new RarityViewDefinition(
                dto.Id,
                this.ParseColor(dto.Color),
                this.ParseColor(dto.UnitColor),
                this.ParseColor(dto.RuneColor),
                this.ParseColor(dto.RuneIconColor),
                this.ParseColor(dto.TextColor));
            return result;
        }
        private Color ParseColor(string colorStr)
        {
            // An absent or empty colour falls back to white, so a DTO without a UnitColor still
            // gets a usable colour; any other text is passed to ColorUtils.HexToColor as a hex
            // string.
            if (string.IsNullOrEmpty(colorStr))
                return Color.white;

            return Commons.Utils.View.ColorUtils.HexToColor(colorStr);
        }
    }
}
