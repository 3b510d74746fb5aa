using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.UI
{
    /// <summary>
    /// Blocks the player's input to the UI: while blocked the UI cameras are off, so taps reach no
    /// widget. Blocks nest; the UI is free again once each block is undone, and undoing more
    /// blocks than were made does nothing.
    /// </summary>
    public class UIManager
    {
        private readonly List<UICamera> disabledCameras = new List<UICamera>();
        private int blocks;

        public void BlockUI()
        {
            if (blocks++ > 0)
            {
                return;
            }
            foreach (UICamera uiCamera in Object.FindObjectsOfType<UICamera>())
            {
                if (uiCamera.enabled)
                {
                    uiCamera.enabled = false;
                    disabledCameras.Add(uiCamera);
                }
            }
        }

        public void UnblockUI()
        {
            if (blocks == 0 || --blocks > 0)
            {
                return;
            }
            foreach (UICamera uiCamera in disabledCameras)
            {
                if (uiCamera != null)
                {
                    uiCamera.enabled = true;
                }
            }
            disabledCameras.Clear();
        }
    }
}
