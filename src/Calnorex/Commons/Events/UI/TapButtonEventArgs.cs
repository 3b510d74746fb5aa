/*
 * Event arguments named TAP_BUTTON that store the tapped button's name and return that same string
 * as TargetId.
 */
namespace Calnorex.Commons.Events.UI
{
	public class TapButtonEventArgs : BasicEventArgs
	{
		public override string Name
		{
			get { return "TAP_BUTTON"; }
		}

		public string ButtonName { get; protected set; }

		public override object TargetId
		{
			get { return ButtonName; }
		}

		public TapButtonEventArgs(string buttonName)
		{
			ButtonName = buttonName;
		}
	}
}
