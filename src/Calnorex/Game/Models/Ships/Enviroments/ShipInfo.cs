/*
 * Snapshot of one ship's state that AI selectors read, such as position, heading, health, sight
 * distances, hit timestamps and whether each weapon can fire. It is a struct, so each copy is
 * independent of the ship it was taken from.
 */
using UnityEngine;

namespace Calnorex.Game.Models.Ships.Enviroments
{
    public struct ShipInfo
    {
        public Vector3 position;
        public Vector3 direction;
        public float hp;
        public float normalizedHp;
        public float sideInSightDistance;
        public float specialInSightDistance;
        public float lastTimeGettingHit;
        public float lastTimeOpponentHit;
        public bool sideFire;
        public bool specialFire;

        /// <summary>
        /// The constructor takes sideFire and specialFire before the two timestamps, and
        /// lastTimeOpponentHit before lastTimeGettingHit, an order that differs from the field
        /// declarations.
        /// </summary>
        public ShipInfo(Vector3 position, Vector3 direction, float hp, float normalizedHp, float sideInsightsDistance, float specialInsightDistace, 
                        bool sideFire, bool specialFire, float lastTimeOpponentHit, float lastTimeGettingHit)
        {
            this.position = position;
            this.direction = direction;
            this.hp = hp;
            this.normalizedHp = normalizedHp;
            this.sideInSightDistance = sideInsightsDistance;
            this.specialInSightDistance = specialInsightDistace;
            this.sideFire = sideFire;
            this.specialFire = specialFire;
            this.lastTimeOpponentHit = lastTimeOpponentHit;
            this.lastTimeGettingHit = lastTimeGettingHit;

        }
        
    }
}
