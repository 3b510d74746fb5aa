/*
 * Turns a long press on a UIButton into events. A press starts a timer, and Update fires
 * onTapAndHold once the press lasts longer than InteractionManager.HoldSensitivity seconds.
 * Release or drag-out then fires onHoldEnd, but only if the hold had fired.
 */
using UnityEngine;

public class TapAndHoldBtn : MonoBehaviour
{
    public System.Collections.Generic.List<EventDelegate> onTapAndHold = new System.Collections.Generic.List<EventDelegate>();
    public System.Collections.Generic.List<EventDelegate> onHoldEnd = new System.Collections.Generic.List<EventDelegate>();

    private UIButton button;
    private bool pressing;
    private bool holding;
    private float startPressedTime;

    private void Start()
    {
        this.UpdateButtonRef();
    }

    void UpdateButtonRef()
    {
        if (this.button == null)
        {
            this.button = gameObject.GetComponent<UIButton>();
        }
    }

    void OnPress(bool pressed)
    {
        this.UpdateButtonRef();

        // Presses are ignored while the button is disabled or while UIButton.current is set, as it
        // is during another button's callback.
        if (this.button != null && this.button.isEnabled && UIButton.current == null)
        {
            if (pressed == true)
            {
                this.PressStarted();
            }
            else
            {
                this.PressEnded();
            }
        }
    }

    private void OnDragOut()
    {
        PressEnded();
    }

    private void Update()
    {
        if (pressing && !holding)
        {
            // Real time since startup keeps the hold delay working even when Time.timeScale is
            // changed or zero.
            if (Time.realtimeSinceStartup - startPressedTime > InteractionManager.HoldSensitivity)
            {
                HoldStarted();
            }
        }
    }

    void PressStarted()
    {
        this.pressing = true;
        this.startPressedTime = Time.realtimeSinceStartup;
    }

    void HoldStarted()
    {
        // UIButton.current points at this button only while the callbacks run, so they can read
        // which button fired.
        UIButton.current = this.button;
        EventDelegate.Execute(this.onTapAndHold);
        UIButton.current = null;
        // Setting holding stops Update from firing again until the press ends.
        this.holding = true;
    }
    void PressEnded()
    {
        this.pressing = false;
        if (this.holding)
        {
            this.holding = false;
            EventDelegate.Execute(this.onHoldEnd);
        }
    }
}
