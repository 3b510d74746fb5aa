/*
 * Unit side, with Both and None options; Attacker is first and so the default value.
 */
namespace Calnorex.Game.Models.Units
{
    public enum UnitTeam
    {
        Attacker,
        Defender,
        Both,
        None,
    }
}
