/*
 * Encodes or decodes a byte range, or decodes a string, writing into a stream; each method returns
 * an int.
 */
#region

using System.IO;

#endregion

namespace Org.BouncyCastle.Utilities.Encoders
{
    public interface IEncoder
    {
        int Encode(byte[] data, int off, int length, Stream outStream);

        int Decode(byte[] data, int off, int length, Stream outStream);

        int DecodeString(string data, Stream outStream);
    }
}
