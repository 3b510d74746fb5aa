/*
 * Base for projectile actors. Once told they reached their final position, they wait FinalLifeSpan
 * seconds, then go back to their pool or remove themselves.
 */
using System.Collections;
using Calnorex.Commons.Unity;
using UnityEngine;

namespace Calnorex.Game.Combat.Projectiles
{
    /// <summary>
    /// Proyectiles logic only
    /// </summary>
    public class Projectile : Actor
    {
        public float FinalLifeSpan = 5.0f;

        public override bool RequiresContext
        {
            get
            {
                return false;
            }
        }

        public virtual void InitialPositionSet()
        {            

        }

        /// <summary>
        /// This starts a coroutine, so the GameObject must be active when it is called. Overrides
        /// call base to keep the timed cleanup.
        /// </summary>
        public virtual void FinalPositionSet()
        {
            StartCoroutine(DestroyAfterLifeSpan());
        }

        private IEnumerator DestroyAfterLifeSpan()
        {
            yield return new WaitForSeconds(FinalLifeSpan);

            // An instance with a PooleablePrefab component is released back to its pool instead of
            // being removed.
            PooleablePrefab pooleable = base.gameObject.GetComponent<PooleablePrefab>();
            if (pooleable == null)
            {
                Remove();
            }
            else
            {
                pooleable.Release();
            }
        }
    }
}
