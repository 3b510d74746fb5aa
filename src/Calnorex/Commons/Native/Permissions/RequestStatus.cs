/*
 * Permission request outcomes: granted, or one of three rationale cases.
 */
namespace Calnorex.Commons.Native.Permissions
{
    public enum RequestStatus
    {
        Granted,
        ShowRationalePre,
        ShowRationalePost,
        ShowRationaleNeverAsk
    }
}
