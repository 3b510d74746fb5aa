/*
 * Player team with explicit values 1 and 2; default(Team) is 0, which names no member.
 */
namespace Calnorex.Game.Models.Users
{
    public enum Team
    {
        Red = 1,
        Blue = 2,
    }
}
