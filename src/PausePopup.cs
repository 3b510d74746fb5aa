/*
 * Pauses behind an invisible screen blocker. It closes on a background click or Escape, or
 * straight away if the left mouse button is released in the frame it finishes showing.
 */
using UnityEngine;
using Calnorex.Commons.Popups;

public class PausePopup : Popup
{
    public PausePopup()
    {
        BlockScreen = true;
        BlockScreenTask = "InvisibleScreenBlocker";
        CloseOnBackgroundClick = true;
        CloseOnEscapePressed = true;
        showLoadingEnable = false;
    }

    protected override void Shown()
    {
        if(Input.GetMouseButtonUp(0))
        {		
            this.Close();
        }
        base.Shown();
    }
}
