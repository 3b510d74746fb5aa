/*
 * A projectile that, on reaching its target, hides the flying visual and shows the explosion
 * object, while the base class starts the cleanup timer.
 */
using UnityEngine;

namespace Calnorex.Game.Combat.Projectiles
{
    public class EnergyBall : Projectile
    {
        public GameObject Projectile;
        public GameObject Explotion;

        public EnergyBall()
        {
        }

        public override void InitialPositionSet()
        {

        }

        public override void FinalPositionSet()
        {
            base.FinalPositionSet();
            Projectile.SetActive(false);
            Explotion.SetActive(true);
        }

    }
}
