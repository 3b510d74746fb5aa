/*
 * Lets a caller clear whatever cache an implementation keeps.
 */
namespace Calnorex.Commons.Daos
{
    public interface ICacheControl
    {
        void ClearCache();
    }
}
