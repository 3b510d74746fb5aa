/*
 * The four 32-bit starting words of the MD5 state, named A to D; the uint base type lets B and C,
 * which exceed int.MaxValue, fit.
 */
namespace Calnorex.Commons.Utils.Cryptography
{
	public enum MD5InitializerConstant: uint
	{
		A = 0x67452301,
		B = 0xefcdab89,
		C = 0x98badcfe,
		D = 0x10325476
	}
}
