/*
 * Runs a fire projectile as a three-state machine that flies until its collision trigger reports
 * water or a ship. Collision events only set machine triggers and record the ship that was hit.
 * The state methods read those triggers when Update calls fsm.Update. Both end states run the same
 * Explode coroutine. It hides the projectile, damages the recorded ship and calls BurnDown on it,
 * then raises "destroyed" so the active state destroys the object. Awake builds the machine before
 * Start applies startVelocity.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Models.Ships;

public class FireBulletController : ProjectileController
{
	private const float FLOATING_DURATION = 3;
	private const float EXPLOSION_RADIUS = 150;
	
	private const int FLYING = 1;
    private const int EXPLODING = 2;
	private const int EXTINGUISHING = 3;
	
	private Vector3 velocity;
	private CollisionTrigger trigger;
	private CollisionTarget target;
	private Vector3 floatingPosition;
	
	private FiniteStateMachine fsm;
 
	public FireBulletController ()
	{
	}

	void Awake ()
	{
		trigger = GetComponent<CollisionTrigger>();
		trigger.OnCollision += HandleOnCollision;
		
		fsm = new FiniteStateMachine();
        fsm.AddState(FLYING, "Flying").SetInStateMethod( Flying);
		fsm.AddState(EXPLODING, "Exploding").SetInStateMethod(Exploding);
		fsm.AddState(EXTINGUISHING, "extinguishing").SetInStateMethod(Extinguishing);
		fsm.SetInitialState( FLYING);		
	}
	
	private void Flying()
	{
		// Both triggers are checked in one call, so a frame that reports water and a ship requests
		// two state changes, and the ship change is issued last.
		if (fsm.GetTrigger("collidesWithWater"))
		{
			// Freezing the body and disabling its collider stops further movement and collision
			// reports while the projectile extinguishes.
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Collider>().enabled = false;
			floatingPosition = transform.position;
			
			fsm.ChangeToState(EXTINGUISHING);
		}
		
		if (fsm.GetTrigger("collidesWithShip"))
		{
			fsm.ChangeToState(EXPLODING);
		}
	}
	
	private void Exploding()
	{
		// The in-state method runs every Update, so this guard starts the coroutine only once per
		// entry into the state.
		if (fsm.FirstTimeInState())
		{
			StartCoroutine(Explode());	
		}
		if (fsm.GetTrigger("destroyed"))
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// With no ship hit recorded, target stays null, and Explode only hides the projectile before
	/// it is destroyed.
	/// </summary>
	private void Extinguishing()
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
			// Stored so that Explode knows which ship to damage; targets of any other type are
			// ignored.
			target = e.Target;
		}
		else if (e.Target.collisionType == CollisionTargetType.Water)
		{
			fsm.SetTrigger("collidesWithWater");
		}	
	}
	
	private void UpdateFloatingPosition()
	{
		// Keeps the recorded position and adds the wave height, sampled at the current distance
		// from the world origin.
		transform.position = floatingPosition + SeaWaterController.WaterHeightAtDistance(transform.position.magnitude) * Vector3.up;
	}
	
	private IEnumerator Explode()
	{
		// Hiding the renderer and collider at once lets the object vanish while the coroutine
		// still runs for 0.2 s.
		Renderer mainRenderer = GetComponentInChildren<Renderer>();
		mainRenderer.enabled = false;
		
		Collider collider = GetComponentInChildren<Collider>();
		collider.enabled = false;
		
		if (target != null)
		{
			BaseShipController controller = target.GetComponent<BaseShipController>();
			controller.ApplyDamage(this);
			controller.BurnDown();
			
			TaskConfiguredManager taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>();
			taskConfiguredManager.Execute("FireBulletHit", new {
				Position = target.transform.position,
				Root = ItemsRootController.Instance.transform
			});
		}
		
		// Destruction happens on a later Update, when the active state consumes this trigger.
		yield return new WaitForSeconds(0.2f);
		fsm.SetTrigger("destroyed");
	}
	
	private void Start ()
	{
		GetComponent<Rigidbody>().velocity = startVelocity;
	}
	
	private void Update()
	{
		fsm.Update();
	}
}
