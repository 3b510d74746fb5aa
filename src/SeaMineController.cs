/*
 * Runs a sea mine that flies until it hits water and then floats on the waves. It explodes when a
 * ship hits it or when four seconds of floating have passed. Collision events only set machine
 * triggers, which the state methods read from Update. On landing, the mine turns on collisions
 * between itself and its parent's collider, so that ship can also set it off. The explosion
 * damages and pushes every ship within EXPLOSION_RADIUS, with the push scaled by distance. It then
 * waits 1.5 s before raising the trigger that destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Models.Ships;

public class SeaMineController : ProjectileController
{
	private const float FLOATING_DURATION = 4;
	private const float EXPLOSION_RADIUS = 30;
	
	private const int FLYING = 1;
	private const int FLOATING = 2;
	private const int EXPLODING = 3;
	
	private Vector3 velocity;
	private CollisionTrigger trigger;
	private float startFloatingTime;
	private Vector3 floatingPosition;
	
	private FiniteStateMachine fsm;
 
	public SeaMineController ()
	{
	}

	void Awake ()
	{
		trigger = GetComponent<CollisionTrigger>();
		trigger.OnCollision += HandleOnCollision;
		
		fsm = new FiniteStateMachine();
        fsm.AddState(FLYING, "Flying").SetInStateMethod( Flying);
		fsm.AddState(FLOATING, "Floating").SetInStateMethod(Floating);
		fsm.AddState(EXPLODING, "Exploding").SetInStateMethod(Exploding);
		fsm.SetInitialState( FLYING);		
	}
	
	private void Flying()
	{
		if (fsm.GetTrigger("collidesWithWater"))
		{
			// Requires parent to be set, because EnableCollisionTargetShip reads its collider.
			EnableCollisionTargetShip();
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().useGravity = false;
			// The start time and position recorded here drive the timeout and the bobbing in
			// Floating.
			startFloatingTime = Time.time;
			floatingPosition = transform.position;
			
			fsm.ChangeToState(FLOATING);
		}
		
		if (fsm.GetTrigger("collidesWithShip"))
		{
			fsm.ChangeToState(EXPLODING);
		}
	}
	
	private void Floating()
	{
		UpdateFloatingPosition();
		
		// A mine landing at Time.time 10 explodes at the latest on the first frame at or after 14,
		// or earlier if a ship touches it.
		if (fsm.GetTrigger("collidesWithShip") || Time.time - startFloatingTime >= FLOATING_DURATION)
		{
			fsm.ChangeToState(EXPLODING);
		}
	}
	
	private void EnableCollisionTargetShip()
	{
		Collider parentCollider = parent.GetComponentInChildren<Collider>();
		Collider myCollider = gameObject.GetComponentInChildren<Collider>();
		Debug.Log("parentCollider: " + parentCollider.enabled);
		Debug.Log("childCollider: " + myCollider.enabled);
		// Passing false turns on collisions between the mine and the parent's collider.
		Physics.IgnoreCollision(myCollider, parentCollider, false);
	}
	
	private void Exploding()
	{
		if (fsm.FirstTimeInState())
		{
			StartCoroutine(Explode());	
		}
		if (fsm.GetTrigger("destroyed"))
		{
			Destroy(gameObject);
		}
		
	}
	
	private void HandleOnCollision (object sender, CollisionEventArgs e)
	{
		if (e.Target.collisionType == CollisionTargetType.Ship)
		{
			fsm.SetTrigger("collidesWithShip");
		}
		else if (e.Target.collisionType == CollisionTargetType.Water)
		{
			// The splash sound plays on every water collision the trigger reports.
			fsm.SetTrigger("collidesWithWater");
			
			SoundManager soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
			soundManager.PlaySound("MineSplash");
		}	
	}
	
	private void UpdateFloatingPosition()
	{
		// Keeps the landing position and adds the wave height, sampled at the mine's distance from
		// the world origin.
		transform.position = floatingPosition + SeaWaterController.WaterHeightAtDistance(transform.position.magnitude) * Vector3.up;
	}
	
	private IEnumerator Explode()
	{
		Renderer mainRenderer = GetComponentInChildren<Renderer>();
		mainRenderer.enabled = false;
				
		SeaCombatManager seaCombatManager = Context.Instance.GetObject<SeaCombatManager>("seaCombatManager");
		// Every ship closer than the radius is damaged and pushed horizontally away from the mine.
		// A ship 15 units away gets (1 - 15/30) * 300 = 150, one at 0 would get 300, and ships at
		// 30 or more are untouched. A ship at the mine's exact x and z position normalises to a
		// zero vector and gets no push.
		foreach (BaseShipController ship in seaCombatManager.Ships)
		{
			float distance = Vector3.Distance(ship.Position, transform.position);
			if (distance < EXPLOSION_RADIUS)
			{
				ship.ApplyDamage(this);
				Vector3 impactForce = ship.Position - transform.position;
				impactForce.y = 0;
				impactForce.Normalize();
				impactForce *= (1 - distance/EXPLOSION_RADIUS) * 300;
				ship.ApplyImpact(impactForce);
			}
		}
		
		TaskConfiguredManager taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>();
		taskConfiguredManager.Execute("MineHit", new {
			Position = transform.position,
			Root = ItemsRootController.Instance.transform
		});
		
		// The wait keeps the object alive behind its hidden renderer until the Exploding state
		// destroys it on a later Update.
		yield return new WaitForSeconds(1.5f);
		fsm.SetTrigger("destroyed");
	}
	
	private void Start ()
	{
		GetComponent<Rigidbody>().velocity = startVelocity;
	}
	
	void OnDrawGizmos ()
	{
		// Shows the explosion radius as a red wire sphere in the editor.
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, EXPLOSION_RADIUS);
	}
	
	private void Update()
	{
		fsm.Update();
	}
}
