/*
 * Finite field model: every field has a characteristic and a dimension, and extension fields add a
 * subfield and a degree. Polynomial extension fields add a minimal polynomial, given by its degree
 * and the exponents present.
 */
namespace Org.BouncyCastle.Math.Field
{
    public interface IFiniteField
    {
        BigInteger Characteristic { get; }

        int Dimension { get; }
    }

    public interface IExtensionField : IFiniteField
    {
        IFiniteField Subfield { get; }

        int Degree { get; }
    }

    public interface IPolynomial
    {
        int Degree { get; }

        int[] GetExponentsPresent();
    }

    public interface IPolynomialExtensionField : IExtensionField, IFiniteField
    {
        IPolynomial MinimalPolynomial { get; }
    }
}
