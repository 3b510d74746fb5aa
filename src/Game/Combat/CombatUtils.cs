/*
 * Static helpers for combat code. They filter units and squads by liveness, team or readiness, map
 * between units, squads and their views, resolve a team from several kinds of value and compare
 * equipment by definition code. The filters return deferred LINQ sequences, so they are evaluated
 * when enumerated.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using System.Linq;

namespace Game.Combat
{
    public class CombatUtils
    {
        #region Units and Squads filters
        public static bool AnyAlive(IEnumerable<Unit> units)
        {
            // FirstOrDefault stops at the first match, so the whole sequence is not walked.
            return GetAliveUnits(units).FirstOrDefault() != null;
        }
        
        public static bool AnyOf(IEnumerable<Unit> units, AttackType attackType)
        {
            return units.Where(u => u.AttackType == attackType).FirstOrDefault() != null;   
        }
        
        public static bool AnyDead(IEnumerable<Unit> units)
        {
            return GetDeadUnits(units).FirstOrDefault() != null;
        }
        
        public static IEnumerable<Unit> GetAliveUnits(IEnumerable<Unit> units)
        {
            return units.Where(u => !u.Dead);
        }

        public static IEnumerable<Unit> GetDeadUnits(IEnumerable<Unit> units)
        {
            return units.Where(u => u.Dead);
        }

        public static IEnumerable<Unit> FilterUnitsByTeam(IEnumerable<Unit> units, UnitTeam team)
        {
            return units.Where(u => u.Team == team);
        }

        public static IEnumerable<Unit> GetReadyUnits(IEnumerable<Unit> units)
        {
            return units.Where(u => u.CanAttack);
        }

        public static IEnumerable<CombatSquad> GetAliveSquads(IEnumerable<CombatSquad> squads)
        {
            return squads.Where(s => !s.Dead);
        }

        public static IEnumerable<CombatSquad> FilterSquadsByTeam(IEnumerable<CombatSquad> squads, UnitTeam team)
        {
            // UnitTeam.Both matches every squad regardless of its team.
            return squads.Where(s => team == UnitTeam.Both || s.Team == team);
        }
        
        public static IEnumerable<Unit> GetSquadsUnits(IEnumerable<CombatSquad> squads)
        {
            return squads.Select(s => s.SquadUnit);
        }
        
        public static IEnumerable<CombatSquad> GetUnitsSquads(IEnumerable<Unit> units)
        {
            return units.Select(u => u.squad);
        }

        /// <summary>
        /// Collects every controller of each unit's squad, so a squad with several controllers
        /// yields several views.
        /// </summary>
        public static IEnumerable<ActorViewController> GetUnitsViews(IEnumerable<Unit> units)
        {
            List<CombatUnitController> ctrls = new List<CombatUnitController>();
            foreach (var unit in units)
            {
                ctrls.AddRange(unit.squad.UnitControllers);
            }
            return GetUnitControllersViews(ctrls);
        }

        public static IEnumerable<ActorViewController> GetUnitControllersViews(IEnumerable<CombatUnitController> uControllers)
        {
            return uControllers.Select(c => c.viewController);
        }

        /// <summary>
        /// Accepts a UnitTeam, a CombatUnitController (its squad's team) or a string compared
        /// case-insensitively; for example "Defender" becomes "defender" and returns
        /// UnitTeam.Defender. "user" and "opponent" are resolved through the combat manager in the
        /// context at call time. Any other value returns UnitTeam.None.
        /// </summary>
        public static UnitTeam GetTeam(object team)
        {
            if(team is UnitTeam)
            {
                return (UnitTeam)team;
            }

            if(team is CombatUnitController)
            {
                return ((CombatUnitController)team).Squad.Team;
            }

            if(team is string)
            {
                switch(((string)team).ToLower())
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
            }

            return UnitTeam.None;
        }
        #endregion

        #region Equipments

        /// <summary>
        /// The check runs one way only: it returns true when some old equipment code is missing
        /// from the new set. Old {A, B} against new {A, B, C} gives false, and old {A, B} against
        /// new {A} gives true. An empty old set always gives false.
        /// </summary>
        public static bool EquipmentChanged(IEnumerable<Equipment> oldEquipments, IEnumerable<Equipment> newEquipments)
        {
            foreach (var oldEquipment in oldEquipments)
            {
                bool found = false;
                foreach (Equipment newEquipment in newEquipments)
                {
                    if (oldEquipment.Definition.Code == newEquipment.Definition.Code)
                    {
                        found = true;
                        break;
                    }
                }
                
                if (!found)
                {
                    return true;
                }
            }
            
            return false;
        }
        #endregion
    }
}
