/*
 * Wraps the status of a permission request; ToString gives the status's own text and nothing else.
 */
namespace Calnorex.Commons.Native.Permissions
{
    /// <summary>
    /// The answer to a permission request.
    /// </summary>
    public class RequestPermissionsResult
    {
        public RequestPermissionsResult(RequestStatus status)
        {
            Status = status;
        }

        public RequestStatus Status { get; private set; }

        public override string ToString()
        {
            return Status.ToString();
        }
    }
}
