/*
 * Single-tap circle QTE: the outer ring shrinks toward the fixed target ring, and one tap scores
 * how close it got.
 */
using UnityEngine;

public class QTECircles : QTEBase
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
        // For example, with perfectAccuracy 0.7, a tap at position 0.6 scores 0.9.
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
        // Scale is 1 - accuracy, so the outer ring starts at 1 and matches the target ring (0.3
        // for 0.7) when the position reaches perfectAccuracy.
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
