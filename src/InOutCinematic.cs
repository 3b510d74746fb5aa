/// <summary>
/// Cinematic driven by "In" and "Out" animations. Skips are ignored until an "inEnd" event or
/// SkipInAnimation sets inAnimationEnded. A skip plays "Out" unless PlayOutOnSkip is false, and the
/// "outEnd" event marks the cinematic completed.
/// </summary>
public class InOutCinematic : BaseCinematic
{
	public bool SkipInAnimation;
	public bool PlayOutOnSkip = true;

	protected bool inAnimationEnded;

	#region BaseCinematic

	protected override void Init()
	{
		base.Init();

		inAnimationEnded = SkipInAnimation;
	}

	protected override void OnMainAnimationEvent(string eventName)
	{
		base.OnMainAnimationEvent(eventName);

		switch (eventName)
		{
			case "inEnd":
				inAnimationEnded = true;
				break;
			case "outEnd":
				CinematicCompleted();
				break;
		}
	}

	protected override void Skip()
	{
		if (PlayOutOnSkip)
			PlayOutAnimation();
		else
			base.Skip();
	}

	public override void OnSkippPressed()
	{
		if (inAnimationEnded)
			base.OnSkippPressed();
	}

	#endregion BaseCinematic

	protected virtual void PlayOutAnimation()
	{
		MainAnimator.Play("Out");
	}
}
