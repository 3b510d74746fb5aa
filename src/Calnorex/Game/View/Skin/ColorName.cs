/*
 * Named skin colors; Red is first and so the default value.
 */
namespace Calnorex.Game.View.Skin
{
    public enum ColorName
    {
        Red,
        Blue,
        Violete,
        ColdGreen,
        WarmGreen,
        Grey,
        Green,
    }
}
