/*
 * Ship skill that holds a settable IShipSkillDefinition and is updated with a given
 * BaseShipController.
 */
using Calnorex.Game.Models.Ships.Definitions;

namespace Calnorex.Game.Models.Ships.Skills
{
    public interface IShipSkill
    {
        IShipSkillDefinition Definition { get; set; }

        void Update(BaseShipController ship);
    }
}
