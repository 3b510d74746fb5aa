/*
 * Named palette slots for team, dragon, stroke and combat visuals; TeamCharBack is first and so
 * the default value.
 */
namespace Calnorex.Game.View.Skin
{
    public enum Palette
    {
        TeamCharBack,
        TeamCard,
        StrokeTeam,
        DragonCard,
        DragonCharBack,
        TeamMandala,
        StrokeDamage,
        CombatTeamCastleFlag,
        StrokeHealth,
        CombatResultDragon,
    }
}
