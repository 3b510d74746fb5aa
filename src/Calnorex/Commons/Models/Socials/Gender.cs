/*
 * Three gender values; default(Gender) is Male, the zero-valued first member.
 */
namespace Calnorex.Commons.Models.Socials
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }
}
