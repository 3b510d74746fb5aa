/*
 * Builds an ItemSortDefinition by passing the DTO's Code and Index straight to the constructor.
 * Map is virtual, so a subclass can change how sort definitions are built.
 */
using Calnorex.Game.Models.Items;
using Calnorex.Game.Settings.Parsers.Dtos.Items;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Items
{
    public class ItemSortDefinitionMapper : IMapper<ItemSortDefinition, ItemSortDefinitionDto>
    {
        #region ''Operations''

        public virtual ItemSortDefinition Map(ItemSortDefinitionDto dto)
        {
            ItemSortDefinition itemSortDefinition = new ItemSortDefinition(dto.Code,
                                                                           dto.Index);
            return itemSortDefinition;
        }

        #endregion
    }
}
