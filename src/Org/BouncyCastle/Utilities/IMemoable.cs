/*
 * Copy returns another IMemoable, and Reset takes one back to restore state from it.
 */
namespace Org.BouncyCastle.Utilities
{
    public interface IMemoable
    {
        IMemoable Copy();

        void Reset(IMemoable other);
    }
}
