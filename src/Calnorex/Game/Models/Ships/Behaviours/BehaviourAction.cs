/*
 * Delegate for one ship behaviour step, given the ship, its environment and a set of ShipResources
 * values.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Ships.Behaviours
{
    public delegate void BehaviourAction(BaseShipController ship, Enviroments.IShipEnviroment enviro, HashSet<Models.Ships.ShipResources> reservedResources);
}
