/*
 * Two attachment kinds for support tickets: database and logs.
 */
namespace Calnorex.Commons.Models.Support
{
    public enum SupportTicketAttachment
    {
        Database,
        Logs
    }
}
