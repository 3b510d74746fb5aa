/*
 * Turns a parsed ship view stats DTO into a ShipViewStatsDefinition. Each ammo entry becomes an
 * AmmoViewDefinition, with its damage split into min and max by AttackDefinitionMapper. A damage
 * recovery entry, when present, becomes the one skill. The ship's collision damage is split the
 * same way to give the definition's own min and max damage.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Ships.Skills;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.SeaCombat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;

namespace Calnorex.Game.Settings.Parsers.Mappers.Ships
{
    public class ShipViewStatsMapper : IMapper<ShipViewStatsDefinition, ShipViewStatsDto>
    {
        public ShipViewStatsDefinition Map(ShipViewStatsDto source)
        {
            var ammos = new List<AmmoViewDefinition>();
            foreach (var ammo in source.Ammos)
            {
				// Both bounds come from the same damage value; ParseMinDamage and ParseMaxDamage
				// each read one end of it.
				var minDamage = AttackDefinitionMapper.ParseMinDamage(ammo.Damage);
				var maxDamage = AttackDefinitionMapper.ParseMaxDamage(ammo.Damage);

                ammos.Add(new AmmoViewDefinition(ammo.Name, ammo.Source, ammo.Type, ammo.ReloadTime, minDamage.Value,
                                                 maxDamage.Value, ammo.Task, ammo.Speed));
            }

            var skills = new List<IShipSkillDefinition>();
            // Without a damage recovery element the skills list is passed on empty rather than
            // null.
            if (source.DamageRecovery != null)
            {
                skills.Add(new DamageRecoveryDefinition(typeof(DamageRecoverySkill), source.DamageRecovery.MinHP, source.DamageRecovery.Duration));
            }

            // The collision damage supplies the min and max damage arguments of the ship
            // definition.
            var minSpellDamage = AttackDefinitionMapper.ParseMinDamage(source.CollisionDamage);
            var maxSpellDamage = AttackDefinitionMapper.ParseMaxDamage(source.CollisionDamage);

            return new ShipViewStatsDefinition(source.Level, source.Hp.Value, minSpellDamage.Value, maxSpellDamage.Value, ammos, skills);
        }
    }
}
