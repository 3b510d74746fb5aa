using Calnorex.Commons.Facades;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Game.Facades.Parental {
    public class ParentalControlFacade
    {
        [Inject]
        private SwitchService SwitchService;

        [Inject]
        private PopupManager PopupManager;

        /// <summary>
        /// Shows the parental popup if switch is enabled.
        /// </summary>
        /// <returns><c>true</c>, if the switch is disabled or the parental gate was passed, <c>false</c> otherwise.</returns>
        public AsyncResult<bool> ShowParentalGate()
        {
            if (!this.SwitchService.IsEnabled("game.parentalControl"))
            {
                return new AsyncResult<bool>(true);
            }

            AsyncResult<bool> asyncResult = new AsyncResult<bool>();
            var popup = this.PopupManager.Create<ParentalGatePopup>("parentalGatePopup");
            // The result stays pending until the popup reports back; if it is never answered, the
            // caller never gets a value.
            popup.SetResultHandler(delegate(bool success)
            {
                asyncResult.FillData(success);
            });
            this.PopupManager.Show(popup, PopupShowOption.OnTop);

            return asyncResult;
        }
    }
}
