/*
 * AI environment: the controlled ship's own state plus the states of its opponents.
 */
using UnityEngine;

namespace Calnorex.Game.Models.Ships.Enviroments
{
    public class BaseAIEnviroment : IShipEnviroment
    {
        public ShipInfo self;
        public ShipInfo[] opponents;
    }
}
