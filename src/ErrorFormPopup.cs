/*
 * Support form for a failed call, shown on the error layer. Setup stores the error code, message
 * and a close callback, and hides the close button. Tickets are filed as Fatal with "code:
 * message" as the error text. The stored callback runs after the popup closes.
 */
using System;
using Calnorex.Commons.Models.Support;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Services.Support;
using Calnorex.Commons.Utils.Environment;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Values;


public class ErrorFormPopup : FormPopup
{
    private string errorCode;
    private string errorMessage;
    private Action onClose;

    public ErrorFormPopup()
    {
        LayerType = PopupLayerType.Error;
    }

    /// <summary>
    /// Setup must run before Init, which outside Prod writes the error text into the comment. It
    /// must also run before BeforeShow, which reads CloseButtonEnabled to decide whether to add the
    /// close button.
    /// </summary>
    public void Setup(string errorCode, string errorMessage, Action onClose)
    {
        this.errorCode = errorCode;
        this.errorMessage = errorMessage;
        this.onClose = onClose;
        CloseButtonEnabled = false;
    }

    protected override void Init()
    {
        base.Init();
        // Outside the Prod profile the comment is prefilled with the error text, after the tips are
        // taken, so it can be sent as it is.
        if(!EnvironmentHelper.CheckProfiles(Profile.Prod.Name))
        {
            commentText.text = GetTicketError();
        }
    }

    protected override string GetFormName()
    {
        return "ServerErrorForm";
    }

    protected override SupportTicketType GetContactType()
    {
        return SupportTicketType.Fatal;
    }

    protected override string GetTicketError()
    {
        // For example, code "E12" and message "Timeout" give "E12: Timeout".
        return errorCode + ": " + errorMessage;
    }

    protected override void AfterClose()
    {
        base.AfterClose();
        // When no callback was given, nothing extra happens on close.
        if(onClose != null)
        {
            onClose();
        }
    }
}
