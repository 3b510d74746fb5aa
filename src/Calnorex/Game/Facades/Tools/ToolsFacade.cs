/*
 * Counts the tools the user holds by adding up the stock quantity of every view definition tagged
 * Tool.
 */
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Locks;
using Calnorex.Commons.Settings.Views;

namespace Calnorex.Game.Facades.Tools
{
    public class ToolsFacade : BaseFacade
    {
        #region Methods
        private StockFacade StockFacade { get; set; }
        #endregion

        #region Querying methods
        public int GetTotalTools()
        {
            ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
            int totalTools = 0;
            // Returns 0 when no view definition carries the Tool tag. Each stock quantity is
            // looked up by the view definition's code.
            foreach (ViewDefinition viewDefinition in viewSettings.GetViewDefinitionsByTag("Tool"))
            {
                totalTools += StockFacade.GetQuantity(viewDefinition.Code);
            }
            return totalTools;
        }
        #endregion

    }
}
