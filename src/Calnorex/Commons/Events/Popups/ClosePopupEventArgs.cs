/*
 * Event arguments named CLOSE_POPUP that carry a Popup and report its PopUpName as the event's
 * target id.
 */
namespace Calnorex.Commons.Events.Popups
{
	public class ClosePopupEventArgs : BasicEventArgs
	{
		public override string Name
		{
			get { return "CLOSE_POPUP"; }
		}

		public Popup Popup { get; protected set; }

		public override object TargetId
		{
			get { return Popup.PopUpName; }
		}

		public ClosePopupEventArgs(Popup popup)
		{
			Popup = popup;
		}
	} 
}
