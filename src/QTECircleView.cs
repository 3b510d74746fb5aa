/*
 * A pair of outer and target rings; Hide turns off only the outer ring and Restart turns it back
 * on.
 */
using UnityEngine;

public class QTECircleView : Actor
{
    public GameObject OuterCircle;
    public GameObject TargetCircle;

    protected override void Init()
    {
        base.Init();

    }

    public void Hide()
    {
        OuterCircle.SetActive(false);
    }

    public void Restart()
    {
        OuterCircle.SetActive(true);
    }
}
