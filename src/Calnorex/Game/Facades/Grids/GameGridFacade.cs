/*
 * Extends the shared grid facade with item lookups by code, name, view type, tag and view tag,
 * each forwarded to the game-specific grid service after casting the inherited GridService.
 */
namespace Calnorex.Game.Facades.Grids
{
    using System.Collections.Generic;
    using Calnorex.Commons.Facades.Grids;
    using Calnorex.Commons.Models.Items;
    using Calnorex.Game.Service.Grid;

    using IGameGridService = Calnorex.Game.Service.Grid.IGameGridService;

    public class GameGridFacade : GridFacade
    {
        public GameGridFacade()
        {
        }

        /// <summary>
        /// Always returns 1, the same grid code that FortressFacade scans directly.
        /// </summary>
        public int GetCurrentGridCode()
        {
            return 1;
        }

        /// <summary>
        /// Casts the inherited service to IGameGridService; if the instance does not implement that
        /// interface, the cast throws InvalidCastException.
        /// </summary>
        public IList<Item> GetItemsByCode(int gridCode, int code)
        {
            IGameGridService gameGridService = (IGameGridService)this.GridService;
            return gameGridService.GetItemsByCode(gridCode, code);
        }

        /// <summary>
        /// This lookup and the ones below cast to the concrete GameGridService, so they need that
        /// class or a subclass, a stricter requirement than the interface cast in GetItemsByCode.
        /// </summary>
        public IList<Item> GetItemsByName(int gridCode, string name)
        {
            GameGridService gameGridService = (GameGridService)this.GridService;
            return gameGridService.GetItemsByName(gridCode, name);
        }

        public IList<Item> GetItemsByViewType(int gridCode, string type)
        {
            GameGridService gameGridService = (GameGridService)this.GridService;
            return gameGridService.GetItemsByViewType(gridCode, type);
        }

        public IList<Item> GetItemsByTag(int gridCode, string tag)
        {
            GameGridService gameGridService = (GameGridService)this.GridService;
            return gameGridService.GetItemsByTag(gridCode, tag);
        }

        public IList<Item> GetItemsByViewTag(int gridCode, string tag)
        {
            GameGridService gameGridService = (GameGridService)this.GridService;
            return gameGridService.GetItemsByViewTag(gridCode, tag);
        }
    }
}
