/*
 * Base for panels inside popups, with an overridable setup coroutine and activation and disable
 * hooks. All three do nothing here.
 */
using System.Collections;

public class PopupPanel : UpdateableActor
{
    public PopupPanel()
    {
    }
    public virtual IEnumerator Setup()
    {
        yield return null;
    }

    public virtual void OnActive()
    {
    }

    public virtual void OnDisable()
    {
    }
}
