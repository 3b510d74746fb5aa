/// <summary>
/// In/out cinematic whose music keeps playing, because StopCinematicMusic is overridden to do
/// nothing.
/// </summary>
public class HeroPresentation : InOutCinematic
{
	protected override void StopCinematicMusic()
	{
	}
}
