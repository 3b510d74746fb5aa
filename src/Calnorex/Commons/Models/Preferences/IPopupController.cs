using System;

namespace Calnorex.Commons.Models.Preferences
{
    /// <summary>
    /// Shows a message popup before the game's popups exist, for example while loading.
    /// </summary>
    public interface IPopupController
    {
        /// <summary>
        /// The texts are the locale keys UI.Popup.&lt;locId&gt;.Title and .Message; onClose gets
        /// true when the player confirms.
        /// </summary>
        void ShowPopup(string locId, Action<bool> onClose, bool canCancel = false);
    }
}
