/*
 * Single-tap bar QTE: the progress marker rises toward a target marker, and a tap scores the gap
 * between them.
 */
using UnityEngine;

public class QTEProgressBar : QTEBase
{
	public GameObject Progress;
	public GameObject TargetProgress;
	/// <summary>
	/// The local height that a value of 1 maps to.
	/// </summary>
	private readonly int maxProgress = 350;

	protected override void Init()
	{
        base.Init();
        UpdateProgress(TargetProgress, perfectAccuracy);
    }

    protected override void Tapped()
    {
        tapped = true;
        // Scored like the circle QTEs: 1 minus the distance to perfectAccuracy.
        info.Accuracy = 1 - Mathf.Abs(CurrentPosition - perfectAccuracy);
        ShowAccuracyMessage();
    }

    protected override Transform GetTapFxHolder()
    {
        return TargetProgress.transform;
    }

    protected override void TimedOut()
    {
        timedOut = true;
        ShowAccuracyMessage();
    }

    private void UpdateProgress(GameObject bar, float accuracy)
    {
        var position = bar.transform.localPosition;
        // For example, perfectAccuracy 0.7 puts the target at y = 245; x and z keep their values.
        position.y = accuracy * maxProgress;
        bar.transform.localPosition = position;
    }

    protected override void Updating()
    {
        base.Updating();

        if (Playing && InitialDealayCompleted)
        {
            UpdateProgress(Progress, CurrentPosition);
        }
    }
}
