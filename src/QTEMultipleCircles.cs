/*
 * Three-tap QTE with three circle views. Their outer rings shrink at the same time but over
 * different durations: 0.5, 0.7 and 1.0 times MaxTime. The player taps the circles in order. Each
 * tap is scored against its own circle's position and hides that circle's outer ring, and the
 * three scores are averaged. Autoplay taps each circle when it reaches the target.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.View;

public class QTEMultipleCircles : QTEMultiTap
{
    public QTECircleView[] circles;
    private float accuracySum;
    private float totalElapsedTime;
    protected override int TotalTaps { get { return 3; } }
    /// <summary>
    /// With MaxTime 0.2, the circles reach the target after 0.1, 0.14 and 0.2 s.
    /// </summary>
    protected float Circle1MaxTime { get { return info.MaxTime * 0.5f; } }
    protected float Circle2MaxTime { get { return info.MaxTime * 0.7f; } }
    protected float Circle3MaxTime { get { return info.MaxTime; } }

    protected float Circle1CurrentPosition
    {
        get { return Easing.Tween(0.0f, perfectAccuracy, elapsedTime / Circle1MaxTime, ratioEasing); }
    }

    protected float Circle2CurrentPosition
    {
        get { return Easing.Tween(0.0f, perfectAccuracy, elapsedTime / Circle2MaxTime, ratioEasing); }
    }

    protected float Circle3CurrentPosition
    {
        get { return Easing.Tween(0.0f, perfectAccuracy, elapsedTime / Circle3MaxTime, ratioEasing); }
    }

    /// <summary>
    /// Each tap gets the full MaxTime instead of the base class's split window.
    /// </summary>
    protected override float TapTimeOut { get { return info.MaxTime; } }

    protected override void Init()
    {
        base.Init();

        // All target rings share one perfectAccuracy, so they are scaled alike. circles needs at
        // least three entries.
        foreach (QTECircleView circle in circles)
        {
            UpdateCircle(circle.TargetCircle, perfectAccuracy);
        }

        UpdateCircle(circles[0].OuterCircle, Circle1CurrentPosition);
        UpdateCircle(circles[1].OuterCircle, Circle2CurrentPosition);
        UpdateCircle(circles[2].OuterCircle, Circle3CurrentPosition);
    }

    protected override void AutoPlay()
    {
        if((currentTaps == 1 && Circle1CurrentPosition >= perfectAccuracy) ||
            (currentTaps == 2 && Circle2CurrentPosition >= perfectAccuracy) ||
            (currentTaps == 3 && Circle3CurrentPosition >= perfectAccuracy))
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
        accuracySum = 0f;
        foreach (QTECircleView circle in circles)
        {
            circle.Restart();
        }
    }

    protected override Transform GetTapFxHolder()
    {
        // currentTaps has already moved past the tapped circle by the time the effect spawns, so
        // this index points back at it.
        return circles[currentTaps - 2].TargetCircle.transform;
    }

    private void ShuffleCircles()
    {
        for (int i = 0; i < circles.Length - 1; i++)
        {
            int row = RandomUtils.Default.Range(0, circles.Length);
            if (row != i)
            {
                QTECircleView temp = circles[i];
                circles[i] = circles[row];
                circles[row] = temp;
            }
        }
    }

    protected override void Tapped()
    {

        // A currentTaps above 3, reached after a step timeout, scores nothing here, but
        // base.Tapped still ends the event.
        switch (currentTaps)
        {
            case 1:
                TapCircle(Circle1CurrentPosition, circles[0]);
                break;

            case 2:
                TapCircle(Circle2CurrentPosition, circles[1]);
                break;

            case 3:
                TapCircle(Circle3CurrentPosition, circles[2]);
                break;
        }
        base.Tapped();
    }

    private void TapCircle(float position, QTECircleView circleView)
    {
        // Adds 1 - |position - perfectAccuracy|; for example, a tap at 0.5 against 0.7 adds 0.8.
        accuracySum += 1 - Mathf.Abs(position - perfectAccuracy);
        circleView.Hide();
        Debug.LogFormat ("Tapped {0}, accuracy {1}", currentTaps, 1 - Mathf.Abs(position - perfectAccuracy));
    }

    protected override void Updating()
    {
        base.Updating();

        if (Playing && InitialDealayCompleted)
        {
            totalElapsedTime += Time.deltaTime;

            UpdateCircle(circles[0].OuterCircle, Circle1CurrentPosition);
            UpdateCircle(circles[1].OuterCircle, Circle2CurrentPosition);
            UpdateCircle(circles[2].OuterCircle, Circle3CurrentPosition);
        }
    }

    protected override void ShowTotalAccuracy()
    {
        // Skipped taps add nothing to the sum but still count in the divisor of 3.
        info.Accuracy = accuracySum / TotalTaps;
        base.ShowTotalAccuracy();
    }

    private void UpdateCircle(GameObject circle, float accuracy)
    {
        // The outer ring's scale falls from 1 toward 1 - perfectAccuracy as its position grows.
        circle.transform.localScale = Vector3.one * (1.0f - accuracy);
    }
}
