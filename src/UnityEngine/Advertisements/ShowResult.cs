/*
 * Outcome of showing an ad, either failed, skipped or finished, with fixed integer values.
 */
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2
    }
}
