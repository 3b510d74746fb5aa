/*
 * Base class for buy-currency popups. Init calls Refresh, which asks the subclass for replace
 * values and passes them to the LocaleFiller on the same GameObject.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Popups
{
    public abstract class AbstractBuyCurrencyPopup : GamePopup
    {
        public AbstractBuyCurrencyPopup()
        {
            this.BlockScreen = true;
            this.CloseOnBackgroundClick = false;
            this.CloseButtonEnabled = false;
        }

        public string LocalizationID { get; set; }

        protected override void Init()
        {
            base.Init();
            this.Refresh();
        }

        protected abstract Dictionary<string, object> GetLocalizationParam();

        /// <summary>
        /// Subclasses can override this and call it again after their data changes. A LocaleFiller
        /// must be on this GameObject.
        /// </summary>
        protected virtual void Refresh()
        {
            Dictionary<string, object> replace = this.GetLocalizationParam();

            LocaleFiller filler = this.GetComponent<LocaleFiller>();
            filler.Refresh(replace);
        }
    }
}
