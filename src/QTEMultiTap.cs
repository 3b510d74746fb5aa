/*
 * Base for QTEs scored over several taps. currentTaps counts the awaited tap from 1, and each tap
 * advances it; the tap at TotalTaps ends play and reports the total accuracy. A per-tap step timer
 * skips the awaited tap when it runs out.
 */
using UnityEngine;

public abstract class QTEMultiTap : QTEBase
{
    protected float elapsedStepTime;
    protected int currentTaps;

    protected virtual int TotalTaps { get { return 1; } }
    /// <summary>
    /// For example, with MaxTime 0.2 and 3 taps the window is 0.2 / 3 * 1.9, about 0.127 s.
    /// </summary>
    protected virtual float TapTimeOut { get { return info.MaxTime / TotalTaps * 1.9f; } }

    protected override void Init()
    {
        base.Init();
        currentTaps = 1;
    }

    /// <summary>
    /// Subclasses record a tap's score before calling this, because this call may end the event and
    /// publish info.Accuracy.
    /// </summary>
    protected override void Tapped()
    {
        elapsedStepTime = 0;

        if (currentTaps >= TotalTaps)
        {
            tapped = true;
            AllTapsCompleted();
        }

        currentTaps++;
    }

    protected override void Updating()
    {
        base.Updating();

        // The step timer runs only in manual play, so autoplay never skips taps.
        if (Playing && InitialDealayCompleted && !autoplay)
        {
            elapsedStepTime += Time.deltaTime;
            if (elapsedStepTime >= TapTimeOut)
            {
                TapTimedOut();
                elapsedStepTime = 0;
            }
        }
    }

    protected virtual void TapTimedOut()
    {
        Debug.LogFormat ("Tap timed out");
        currentTaps++;
    }

    protected virtual void AllTapsCompleted()
    {
        ShowTotalAccuracy();
    }

    protected virtual void ShowTotalAccuracy()
    {
        Debug.LogFormat ("Final accuracy {0}", info.Accuracy);
        ShowAccuracyMessage();
    }

    protected override void TimedOut()
    {
        timedOut = true;
        ShowTotalAccuracy();
    }
}
