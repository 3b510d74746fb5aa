/*
 * Drives a computer-controlled ship once per step, with calls in the order Init, then
 * UpdateBehaviour each step, then Destroy. Init builds the five behaviour selectors and reads
 * shipController's position, so shipController must be set first. UpdateBehaviour finds the
 * opponent through the combat manager and builds one environment from this ship's state. It then
 * runs every selector from most to least desirable, all sharing one reserved set. A behaviour uses
 * a resource only when adding it to that set succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Game.Models.Ships.Behaviours;
using Calnorex.Game.Models.Ships.Enviroments;

namespace Calnorex.Game.Models.Ships
{
    /// <summary>
    /// A ship steered by the computer: each step its behaviours weigh the battle as the ship sees
    /// it, and the most desirable ones act first, each taking the ship's resources (the helm, the
    /// side guns, the special weapon) that no behaviour before it took.
    /// </summary>
    public class AIShipController : IShipAI
    {
        /// <summary>
        /// How far the ship goes astray when it goes rogue.
        /// </summary>
        private const float RogueDistance = 40f;

        private List<BehaviourSelector> selectors;
        /// <summary>
        /// Starts at the ship's own position, so the first GoRogue call finds it within reach and
        /// picks a fresh point at once.
        /// </summary>
        private Vector3 roguePoint;

        public BaseShipController shipController { get; set; }

        public void Init()
        {
            selectors = new List<BehaviourSelector> {
                new FireBehaviourSelector(Fire),
                new PursuitBehaviourSelector(Pursue),
                new EvadeBehaviourSelector(Evade),
                new GoRogueSelector(GoRogue),
                new TravelSelector(Travel)
            };
            roguePoint = shipController.Position;
        }

        public void Destroy()
        {
            selectors = null;
        }

        public void UpdateBehaviour()
        {
            BaseShipController opponent = GetOpponent();
            // With no opponent, no behaviour runs this step, and the ship is given no new orders.
            if (opponent == null)
            {
                return;
            }
            var enviroment = new BaseAIEnviroment {
                self = new ShipInfo(shipController.Position, shipController.Direction, shipController.Hp, shipController.NormalizedHp,
                    shipController.SideWeaponInsight(opponent.Position), shipController.SpecialWeaponInsight(opponent.Position),
                    shipController.SideWeaponIsReady(), shipController.SpecialWeaponIsReady(),
                    Time.time - opponent.LastTimeGettingHit, Time.time - shipController.LastTimeGettingHit)
            };
            var reserved = new HashSet<ShipResources>();
            // Each selector's desirability is taken against the same environment before any of
            // them acts; LINQ's OrderByDescending is stable, so on a tie the earlier selector in
            // the list, such as Fire ahead of Pursuit, acts first.
            foreach (BehaviourSelector selector in selectors.OrderByDescending(selector => selector.GetDesirability(enviroment)).ToList())
            {
                selector.Action(shipController, enviroment, reserved);
            }
        }

        #region Behaviours

        private void Fire(BaseShipController ship, IShipEnviroment enviroment, HashSet<ShipResources> reserved)
        {
            ShipInfo self = ((BaseAIEnviroment)enviroment).self;
            // The side and special guns are claimed separately, so both can fire in one step, but
            // neither can fire twice.
            if (self.sideFire && self.sideInSightDistance < 1000 && reserved.Add(ShipResources.SideFire))
            {
                ship.SideFire(GetOpponent().Position);
            }
            if (self.specialFire && self.specialInSightDistance < 1000 && reserved.Add(ShipResources.SpecialFire))
            {
                ship.SpecialFire();
            }
        }

        private void Pursue(BaseShipController ship, IShipEnviroment enviroment, HashSet<ShipResources> reserved)
        {
            if (reserved.Add(ShipResources.Direction))
            {
                ship.MoveTo(GetOpponent().Position);
            }
        }

        private void Evade(BaseShipController ship, IShipEnviroment enviroment, HashSet<ShipResources> reserved)
        {
            if (reserved.Add(ShipResources.Direction))
            {
                // Mirrors the opponent through the ship, giving a point as far away on the other
                // side: with the ship at (10,0,0) and the opponent at (0,0,0), the target is
                // (20,0,0).
                ship.MoveTo(2 * ship.Position - GetOpponent().Position);
            }
        }

        /// <summary>
        /// Heads for a point off to the side of the opponent, a new one once it is reached.
        /// </summary>
        private void GoRogue(BaseShipController ship, IShipEnviroment enviroment, HashSet<ShipResources> reserved)
        {
            if (reserved.Add(ShipResources.Direction))
            {
                // Only once the ship is within a quarter of RogueDistance (10 units) of its point
                // is a new point picked; until then it keeps heading for the old one.
                if (Vector3.Distance(ship.Position, roguePoint) < RogueDistance / 4)
                {
                    Vector3 away = Vector3.Normalize(ship.Position - GetOpponent().Position);
                    // The new point lies 40 units from the ship, along the direction away from the
                    // opponent turned by a random yaw within ±90°.
                    roguePoint = ship.Position + Quaternion.Euler(0, Random.Range(-90f, 90f), 0) * away * RogueDistance;
                }
                ship.MoveTo(roguePoint);
            }
        }

        /// <summary>
        /// Keeps the heading the ship has.
        /// </summary>
        private void Travel(BaseShipController ship, IShipEnviroment enviroment, HashSet<ShipResources> reserved)
        {
            // Claims the helm without steering, so no lower-ranked behaviour can change the ship's
            // course this step.
            reserved.Add(ShipResources.Direction);
        }

        #endregion

        private BaseShipController GetOpponent()
        {
            SeaCombatManager manager = shipController.SeaCombatManager;
            // Of the manager's two ships, returns whichever one is not this ship.
            return manager.userShip == shipController ? manager.opponentShip : manager.userShip;
        }
    }
}
