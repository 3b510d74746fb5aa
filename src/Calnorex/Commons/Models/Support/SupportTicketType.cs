/*
 * Four support ticket categories; the zero-valued default is Payment.
 */
namespace Calnorex.Commons.Models.Support
{
    public enum SupportTicketType
    {
        Payment,
        InGame,
        Fatal,
        Other
    }
}
