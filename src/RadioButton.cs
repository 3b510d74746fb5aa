/*
 * One option in a radio group, identified by its GameObject name. Pressing it reports to the
 * container, which calls Enable so that only the pressed button shows its check.
 */
using UnityEngine;

public class RadioButton : Actor
{
    public RadioButtonContainer radioButtonContainer;

    public Transform checkContainer;

    public RadioButton()
    {
    }

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    public string ButtonName { get { return this.gameObject.name; } }

    public void OnPressed()
    {
        this.radioButtonContainer.ButtonPressed(this);
    }

    public void Enable(bool enable)
    {
        // Only the check graphic is toggled. The button itself stays active.
        this.checkContainer.gameObject.SetActive(enable);
    }
}
