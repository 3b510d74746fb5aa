/*
 * Static helpers for combat code that filter and project units and squads by alive, dead, ready,
 * team and attackable state. They also resolve a team from several kinds of value, compare
 * equipment sets and refresh skill icons. The filters return lazy LINQ sequences, while the
 * GetLivingUnits overloads build a List. Team lookups fetch the combat manager from the injection
 * context, so it must be registered under "combatManager".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Combat
{
    public static class CombatUtils
    {
        public static bool AnyAlive(IEnumerable<Unit> units)
        {
            // Builds the full living list and then checks whether its first entry is non-null.
            return GetLivingUnits(units).FirstOrDefault() != null;
        }

        public static bool AnyOf(IEnumerable<Unit> units, AttackType attackType)
        {
            return units.Where(u => u.AttackType == attackType).FirstOrDefault() != null;
        }

        public static bool AnyDead(IEnumerable<Unit> units)
        {
            return GetDeadUnits(units).FirstOrDefault() != null;
        }

        public static int GetLivingUnitsCount(IEnumerable<Unit> units)
        {
            return GetLivingUnits(units).Count;
        }

        public static List<Unit> GetLivingUnits(UnitTeam side)
        {
            return GetLivingUnits(side, true);
        }

        public static List<Unit> GetLivingUnits(UnitTeam side, bool includeNonAttackables)
        {
            // Gets the team units
            return GetLivingUnits(GetTeamUnits(side), includeNonAttackables);
        }

        public static List<Unit> GetLivingUnits(IEnumerable<Unit> units)
        {
            return GetLivingUnits(units, true);
        }

        /// <summary>
        /// Dead units are dropped first. Units that cannot be attacked are kept unless
        /// includeNonAttackables is false, and the overloads without the flag pass true, so they
        /// keep them.
        /// </summary>
        public static List<Unit> GetLivingUnits(IEnumerable<Unit> units, bool includeNonAttackables)
        {
            // Gets the units that are alive
            var liveUnits = units.Where(u => !u.Dead);

            // Filters the units that can not be attacked
            if (!includeNonAttackables)
            {
                liveUnits = FilterNonAttackableUnits(liveUnits);
            }

            // Converts the enumerator to a list
            return liveUnits.ToList();
        }

        public static IEnumerable<Unit> GetDeadUnits(IEnumerable<Unit> units)
        {
            return units.Where(u => u.Dead);
        }

        public static IEnumerable<Unit> GetReadyUnits(IEnumerable<Unit> units)
        {
            return units.Where(u => u.CanAttack);
        }

        public static IEnumerable<CombatSquad> GetAliveSquads(IEnumerable<CombatSquad> squads)
        {
            return squads.Where(s => !s.Dead);
        }

        public static IEnumerable<CombatSquad> GetDeadSquads(IEnumerable<CombatSquad> squads)
        {
            return squads.Where(s => s.Dead);
        }

        public static IEnumerable<CombatSquad> FilterSquadsByTeam(IEnumerable<CombatSquad> squads, UnitTeam team)
        {
            // Passing UnitTeam.Both keeps every squad regardless of its team.
            return squads.Where(s => team == UnitTeam.Both || s.Team == team);
        }

        public static IEnumerable<CombatSquad> FilterNonAttackableSquads(IEnumerable<CombatSquad> squads)
        {
            return squads.Where(s => s.SquadUnit.CanBeAttacked);
        }

        public static IEnumerable<Unit> FilterNonAttackableUnits(IEnumerable<Unit> units)
        {
            return units.Where(u => u.CanBeAttacked);
        }

        public static IEnumerable<Unit> GetSquadsUnits(this IEnumerable<CombatSquad> squads)
        {
            return squads.Select(s => s.SquadUnit);
        }

        public static IEnumerable<CombatSquad> GetUnitsSquads(IEnumerable<Unit> units)
        {
            return units.Select(u => u.squad);
        }

        /// <summary>
        /// Gathers each unit's squad controller into a list first, then maps each one to its view
        /// controller lazily.
        /// </summary>
        public static IEnumerable<ActorViewController> GetUnitsViews(IEnumerable<Unit> units)
        {
            var uControllers = new List<CombatUnitController>();
            foreach (var unit in units)
                uControllers.Add(unit.squad.UnitController);
            return GetUnitControllersViews(uControllers);
        }

        public static IEnumerable<ActorViewController> GetUnitControllersViews(this IEnumerable<CombatUnitController> uControllers)
        {
            return uControllers.Select(c => c.viewController);
        }

        public static IEnumerable<CombatUnitController> GetUnitControllers(this IEnumerable<CombatSquad> squads)
        {
            return squads.Select(s => s.UnitController);
        }

        public static IEnumerable<CombatUnitController> GetUnitControllers(IEnumerable<Unit> units)
        {
            return units.Select(u => u.squad.UnitController);
        }

        /// <summary>
        /// Resolves a team from a UnitTeam, a unit controller (its squad's team) or a name string.
        /// Any other value, or a name that matches no case, gives UnitTeam.None.
        /// </summary>
        public static UnitTeam GetTeam(object team, Unit target = null)
        {
            if ((team is UnitTeam))
            {
                return (UnitTeam) team;
            }
            else if (team is CombatUnitController)
            {
                return ((CombatUnitController) team).Squad.Team;
            }
            else if (team is String)
            {
                // Names are compared after ToLower, so "Attacker" and "attacker" both match.
                // "user" and "opponent" map to the side each player is on in the current combat.
                switch (((String) team).ToLower())
                {
                    case "attacker":
                        return UnitTeam.Attacker;
                    case "defender":
                        return UnitTeam.Defender;
                    case "both":
                        return UnitTeam.Both;
                    case "user":
                        return Context.Instance.GetObject<CombatManager>("combatManager").User.Side;
                    case "opponent":
                        return Context.Instance.GetObject<CombatManager>("combatManager").Opponent.Side;
                }
                // The relative names "ally" and "enemy" need a target unit: "ally" gives the
                // target's team and "enemy" its opposing team. Without a target they fall through
                // to None.
                if (target != null)
                {
                    switch (((String) team).ToLower())
                    {
                        case "ally":
                            return target.Team;
                        case "enemy":
                            return target.OpponentTeam;
                    }
                }
            }
            return UnitTeam.None;
        }

        public static List<Unit> GetTeamUnits(UnitTeam unitTeam)
        {
            var manager = Context.Instance.GetObject<CombatManager>("combatManager");
            // Both returns every unit the manager holds; any other value is passed to GetPlayer.
            return unitTeam == UnitTeam.Both ? manager.Units : manager.GetPlayer(unitTeam).Units;
        }

        /// <summary>
        /// Reports a change only when some old equipment's definition code is absent from the new
        /// set; equipment present only in the new set does not count. For example, old {A, B} with
        /// new {A, B, C} gives false, while old {A, B} with new {A, C} gives true because B is
        /// missing. An empty old set gives false, and newEquipments is enumerated again for each
        /// old item.
        /// </summary>
        public static bool EquipmentChanged(IEnumerable<Equipment> oldEquipments, IEnumerable<Equipment> newEquipments)
        {
            foreach (var oldEq in oldEquipments)
            {
                var missing = true;
                foreach (var newEq in newEquipments)
                {
                    if (oldEq.Definition.Code == newEq.Definition.Code)
                    {
                        missing = false;
                        break;
                    }
                }
                if (missing)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The skill icon shows only when the attack has one. The element icon also needs the
        /// attack's status type to have an icon, so it is hidden whenever the skill icon is.
        /// </summary>
        public static void UpdateSkillIcon(UISprite icon, UISprite elementIcon, AttackDefinition attackDef)
        {
            icon.gameObject.SetActive(attackDef.View.HasIcon);
            if (attackDef.View.HasIcon)
            {
                NGUIUtils.ChangeSprite(icon, null, attackDef.View.Icon);
            }
            var statusType = attackDef.GetStatusType();
            var elementIconVisible = attackDef.View.HasIcon && statusType.HasIcon;
            elementIcon.gameObject.SetActive(elementIconVisible);
            if (elementIconVisible)
            {
                NGUIUtils.ChangeSprite(elementIcon, null, statusType.IconName);
            }
        }
    }
}
