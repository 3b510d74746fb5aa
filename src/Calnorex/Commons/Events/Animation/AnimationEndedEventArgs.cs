namespace Calnorex.Commons.Events.Animation
{
	/// <summary>
	/// A presentation has played to its end; the target id is the animation's name, so a listener keyed
	/// by name only hears that one.
	/// </summary>
	public class AnimationEndedEventArgs : BasicEventArgs
	{
		public override string Name
		{
			get { return "ANIMATION_ENDED"; }
		}

		public string AnimationName { get; protected set; }

		public override object TargetId
		{
			get { return AnimationName; }
		}

		public AnimationEndedEventArgs(string animationName)
		{
			AnimationName = animationName;
		}
	}
}
