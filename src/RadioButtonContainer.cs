/*
 * Manages which child RadioButton shows its check. Reset collects the buttons, including inactive
 * ones, and presses the one named by startButton, or the first button when startButton is empty.
 * ButtonPressed then shows the check only on the pressed button.
 */
using UnityEngine;

public class RadioButtonContainer : Actor
{
    private RadioButton[] buttons;

    public string startButton = string.Empty;

    public RadioButtonContainer()
    {
    }

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    protected override void Init()
    {
        base.Init();
        this.Reset();
    }

    public void Reset()
    {
        buttons = this.GetComponentsInChildren<RadioButton>(true);
        if (buttons != null && buttons.Length > 0)
        {
            if (!string.IsNullOrEmpty(startButton))
            {
                foreach (var button in buttons)
                {
                    // Each button with a matching name is pressed in turn, so the last match stays
                    // checked. When no name matches, every check stays as it was.
                    if (button.ButtonName == startButton)
                        this.ButtonPressed(button);
                }
            }
            else
                this.ButtonPressed(buttons[0]);
        }
    }

    public void ButtonPressed(RadioButton pressedButton)
    {
        foreach (var button in buttons)
        {
            // Buttons are compared by reference, so exactly the pressed instance is enabled.
            button.Enable(pressedButton == button);
        }
    }
}
