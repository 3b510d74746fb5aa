/*
 * Base for support contact forms. Init finds the mail and comment labels and their red marks,
 * resolves the support, social, coroutine and UI services, and localizes the form name. It keeps
 * the localized label texts as placeholder tips, then puts in the social user's email when one
 * exists. OnSend marks each field that is still its tip or invalid. When both fields pass, it
 * builds a ticket with the subclass's error text and contact type plus database and log
 * attachments, and submits it on the coroutine runner. Subclasses supply the form name, ticket
 * type and error text.
 */
using System.Collections;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Support;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Socials;
using Calnorex.Commons.Services.Support;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Values;
using Calnorex.Game.UI;

public abstract class FormPopup : GamePopup
{
    protected UILabel mailText;
    protected UISprite mailMark;
    protected UILabel commentText;
    protected UISprite commentMark;

    protected ISupportService supportService;
    protected ISocialService socialService;
    protected ICoroutineRunner coroutineRunner;
    protected UIManager uiManager;

    /// <summary>
    /// Tips are the localized placeholder texts; a field still equal to its tip counts as not
    /// filled in.
    /// </summary>
    protected string mailTip;
    protected string commentTip;

    protected abstract string GetFormName();
    protected abstract SupportTicketType GetContactType();
    protected abstract string GetTicketError();

    public FormPopup()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
    }

    protected override void Init()
    {
        base.Init();

        mailText = UnityUtils.GetComponentByName<UILabel>(gameObject, "Mail");
        mailMark = UnityUtils.GetComponentByName<UISprite>(gameObject, "MailRedMark");
        commentText = UnityUtils.GetComponentByName<UILabel>(gameObject, "Comment");
        commentMark = UnityUtils.GetComponentByName<UISprite>(gameObject, "CommentRedMark");

        mailMark.gameObject.SetActive(false);
        commentMark.gameObject.SetActive(false);

        supportService = Context.Instance.GetObject<ISupportService>("supportService");
        socialService = Context.Instance.GetObject<ISocialService>("socialService");
        coroutineRunner = Context.Instance.GetObject<ICoroutineRunner>("coroutineRunner");
        uiManager = Context.Instance.GetObject<UIManager>("uiManager");

        SetReplaceValue("formName", GetFormName());
        RefreshLocalization();

        mailTip = mailText.text;
        commentTip = commentText.text;

        // Filled after the tips are taken, so localization neither overwrites it nor makes it the tip.
        var socialUser = socialService.GetSocialUser();
        if(socialUser != null && !string.IsNullOrEmpty(socialUser.Email))
        {
            mailText.text = socialUser.Email;
        }
    }

    public void OnSend()
    {
        // A field that passes has its red mark hidden again, so marks from an earlier send attempt
        // are cleared.
        bool isValidEmail = mailText.text != mailTip && StringUtils.IsValidEmail(mailText.text);
        mailMark.gameObject.SetActive(!isValidEmail);

        bool isValidComment = commentText.text != commentTip && !string.IsNullOrEmpty(commentText.text);
        commentMark.gameObject.SetActive(!isValidComment);

        if (isValidEmail && isValidComment)
        {
            var ticket = new SupportTicket(mailText.text, commentText.text, GetTicketError(), GetContactType());
            ticket.Attachments.Add(SupportTicketAttachment.Database);
            ticket.Attachments.Add(SupportTicketAttachment.Logs);
            coroutineRunner.Execute(WaitAndSubmit(ticket));
        }
    }

    /// <summary>
    /// The coroutine waits frame by frame until the ticket reports Submitted. The finally block
    /// unblocks the UI whether the wait ends, Submit throws, or the coroutine is stopped.
    /// </summary>
    private IEnumerator WaitAndSubmit(SupportTicket ticket)
    {
        try
        {
            supportService.Submit(ticket);

            while (!ticket.Submitted)
            {
                yield return null;
            }
        }
        finally
        {
            uiManager.UnblockUI();
        }
    }
}
