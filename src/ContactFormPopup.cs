/*
 * Support contact form whose ticket type comes from three toggles. The base form popup drives the
 * rest of the form through the overridden name, type and error hooks.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Support;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Unity;

public class ContactFormPopup : FormPopup
{
    //-----------------
    // Member Variables
    //-----------------

    private UIToggle buyToggle;
    private UIToggle connectionToggle;
    private UIToggle otherToggle;

    public ContactFormPopup()
		: base()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = false;
    }

	protected override void Init()
	{
		base.Init();

		// Toggles are found by child name, so the prefab must keep check1 to check3.
		buyToggle = UnityUtils.GetComponentByName<UIToggle>(gameObject, "check1");
		connectionToggle = UnityUtils.GetComponentByName<UIToggle>(gameObject, "check2");
		otherToggle = UnityUtils.GetComponentByName<UIToggle>(gameObject, "check3");
	}

	protected override string GetFormName()
	{
		return "ContactForm";
	}

	protected override SupportTicketType GetContactType()
	{
		// The first checked toggle wins, in the order buy, connection, other. For example, buy and
		// other both checked yield Payment.
		if (buyToggle.value)
		{
			return SupportTicketType.Payment;
		}
        else if (connectionToggle.value)
        {
            return SupportTicketType.InGame;
        }
		else if (otherToggle.value)
		{
			return SupportTicketType.Other;
		}
		else
		{
			// With nothing checked, a warning is logged and the ticket still goes out as Other.
			log.Warn("No contact type selected");
			return SupportTicketType.Other;
		}
	}

	protected override string GetTicketError()
	{
		// Adds no error of its own to the ticket.
		return null;	
	}

}
