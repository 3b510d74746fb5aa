/*
 * Single-tap circle QTE scored like the player version: a shrinking outer ring, a fixed target
 * ring and one tap.
 */
using UnityEngine;

public class QTEOpponentCircles : QTEBase
{
    public GameObject OuterCircle;
    public GameObject TargetCircle;

    protected override void Init()
    {
        base.Init();
        UpdateCircle(TargetCircle, perfectAccuracy);
    }

    protected override void Tapped()
    {
        tapped = true;
        // Accuracy is 1 minus the distance from the target; for example, tapping at 0.75 against
        // 0.7 gives 0.95.
        info.Accuracy = 1 - Mathf.Abs(CurrentPosition - perfectAccuracy);
        ShowAccuracyMessage();
    }

    protected override Transform GetTapFxHolder()
    {
        return TargetCircle.transform;
    }

    protected override void TimedOut()
    {
        timedOut = true;
        ShowAccuracyMessage();
    }

    private void UpdateCircle(GameObject circle, float accuracy)
    {
        // The ring shrinks as the value grows: value 0 gives full size and value 0.8 gives 0.2.
        circle.transform.localScale = Vector3.one * (1.0f - accuracy);
    }

    protected override void Updating()
    {
        base.Updating();

        if (Playing && InitialDealayCompleted)
        {
            UpdateCircle(OuterCircle, CurrentPosition);
        }
    }
}
