/*
 * Three-tap QTE: an inner circle grows to three times CurrentPosition, and the player taps as it
 * meets each of three nested target rings. Each tap is scored, and the scores are averaged.
 */
using System;
using UnityEngine;

public class QTEGrowingCircles : QTEMultiTap
{
    public GameObject InnerCircle;
    public GameObject[] TargetCircles;
    private float accuracySum;

    protected override int TotalTaps { get { return 3; } }

    protected override void Init()
    {
        base.Init();

        accuracySum = 0;
        for (int i = 0; i < TargetCircles.Length; i++)
        {
            // Ring k is scaled to perfectAccuracy * k; with 0.7 the rings sit at 0.7, 1.4 and 2.1.
            UpdateCircle(TargetCircles[i], perfectAccuracy * (i + 1));
        }

        UpdateCircle(InnerCircle, CurrentPosition * TotalTaps);
    }

    protected override Transform GetTapFxHolder()
    {
        // When the effect is shown, base.Tapped has already advanced currentTaps, so currentTaps -
        // 2 is the ring just tapped.
        return TargetCircles[currentTaps - 2].transform;
    }

    protected override void AutoPlay()
    {
        if(CurrentPosition * TotalTaps >= perfectAccuracy * currentTaps)
        {
            Debug.Log("AutoTap");
            Tapped();
            ShowTapFx();
            PlayTapFX();
        }
    }

    protected override void Restart()
    {
        base.Restart();

        currentTaps = 1;
        accuracySum = 0;
    }

    protected override void Tapped()
    {
        // The score is clamped to 0..1. For example, tap 2 with perfectAccuracy 0.7 and inner
        // scale 1.5 scores 1 - 0.1 = 0.9.
        var accuracy = 1 - Math.Min(1.0f, Mathf.Abs(perfectAccuracy * currentTaps - CurrentPosition * TotalTaps));
        accuracySum += accuracy;

        Debug.LogFormat ("Tapped {0}, accuracy {1}", currentTaps, accuracy);

        base.Tapped();
    }

    protected override void ShowTotalAccuracy()
    {
        // Divides by all three taps, so a skipped tap counts as 0.
        info.Accuracy = accuracySum / TotalTaps;

        base.ShowTotalAccuracy();
    }

    protected override void Updating()
    {
        base.Updating();

        if (Playing && InitialDealayCompleted)
        {
            UpdateCircle(InnerCircle, CurrentPosition * TotalTaps);
        }
    }

    private void UpdateCircle(GameObject circle, float accuracy)
    {
        circle.transform.localScale = Vector3.one * accuracy;
    }
}
