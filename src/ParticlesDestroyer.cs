/*
 * Waits until a particle system has no live particles, or a timeout passes, then returns the
 * target to its prefab pool or destroys it. Create hosts the wait on a new GameObject, which is
 * destroyed afterwards unless destroyContainer is false.
 */
using UnityEngine;
using System.Collections;

public class ParticlesDestroyer : Actor 
{
	public override bool RequiresContext {
		get {
			return false;
		}
	}

	public static ParticlesDestroyer Create( GameObject destroyTarget, ParticleSystem particleSystem, bool recursive, float timeout )
	{
		return Create( destroyTarget, particleSystem, recursive, timeout, true );
	}

	public static ParticlesDestroyer Create( GameObject destroyTarget, ParticleSystem particleSystem, bool recursive, float timeout, bool destroyContainer )
	{
		GameObject go = new GameObject( "particlesDestroyer" );

		ParticlesDestroyer pd = go.AddComponent<ParticlesDestroyer>(); 

		pd.DestroyOnDead( destroyTarget, particleSystem, recursive, timeout, destroyContainer ); 
		
		return pd;
	}

	void DestroyOnDead( GameObject destroyTarget, ParticleSystem particleSystem, bool recursive, float timeout, bool destroyContainer )
	{
		StartCoroutine( WaitToDestroyOnDead( destroyTarget, particleSystem, recursive, timeout, destroyContainer ) ); 
	}

	IEnumerator WaitToDestroyOnDead( GameObject destroyTarget, ParticleSystem particleSystem, bool recursive, float timeout, bool destroyContainer )
	{
		float elapsedTime = 0; 

		// The wait also ends if the particle system is destroyed. Time is summed from frame
		// deltas, and a timeout of 0 skips the wait entirely.
		while ( elapsedTime < timeout && particleSystem != null && particleSystem.IsAlive( recursive ) )
		{
			elapsedTime += Time.deltaTime; 
			
			yield return null ; 
		}

		if ( destroyTarget != null )
		{
			var pooleable = destroyTarget.GetComponent<PooleablePrefab>(); 

			// Pooled instances go back to their pool instead of being destroyed.
			if ( pooleable == null )
				Destroy( destroyTarget ); 

			else
				pooleable.Release(); 
		}

		if ( destroyContainer && gameObject != null )
		{
			Destroy( gameObject ); 
		}
	}

	protected override void Removing ()
	{
		base.Removing ();

		// Stops a pending wait, so the target is not released or destroyed after this actor is
		// removed.
		StopAllCoroutines(); 
	}
}
