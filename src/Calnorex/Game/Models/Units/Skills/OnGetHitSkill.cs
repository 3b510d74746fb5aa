/*
 * Adds nothing to Skill. Applying it spends a use and starts its cooldown.
 */
namespace Calnorex.Game.Models.Units.Skills
{
    public class OnGetHitSkill : Skill
    {
        public OnGetHitSkill()
        {
        }
    }
}
