/*
 * Debris that flies with its launch velocity, bobs on the water for two seconds, then destroys
 * itself. It uses no collision events. Instead, each Update polls the rigidbody height against
 * yFloor. The collider is made a trigger, so the debris causes no physical contacts.
 */
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Utils;

public class RubbishController : ProjectileController
{
	private const int FLYING = 1;
    private const int FLOATING = 2;   
    private const int DESTROYING = 3;	
	
	private const float FLOATING_DURATION = 2;

	public float yFloor;
	
	private FiniteStateMachine fsm;
	private float floatingStartTime;

	private void Start ()
	{
		fsm = new FiniteStateMachine();
        fsm.AddState(FLYING, "Flying").SetInStateMethod(Flying);
		fsm.AddState(FLOATING, "Floating").SetInStateMethod(Floating);
		fsm.AddState(DESTROYING, "Destroying").SetInStateMethod(Destroying);
		fsm.SetInitialState(FLYING);
		
		GetComponent<Rigidbody>().velocity = startVelocity;
		GetComponent<Rigidbody>().angularVelocity = angularVelocity;
		
		GetComponent<Collider>().isTrigger = true;
	}
	
	private void Update ()
	{
		fsm.Update();
	}
	
	private void Flying()
	{
		// Uses <=, so debris launched at or below yFloor switches to floating on its first Update.
		if (GetComponent<Rigidbody>().position.y <= yFloor)
		{
			GetComponent<Rigidbody>().isKinematic = true;
			// Freezing the body hands positioning over to Floating, which sets y directly every
			// frame.
			floatingStartTime = Time.time;
			fsm.ChangeToState(FLOATING);
		}
	}
	
	private void Floating()
	{
		// Normalised float time: one second after landing t is 0.5, and at two seconds it reaches
		// 1, which moves the debris to Destroying.
		float t = (Time.time - floatingStartTime)/FLOATING_DURATION;
		Vector3 position = transform.position;
        position.y = yFloor;
		// Height is yFloor plus the wave height at the debris's distance from the world origin,
		// while x and z stay where it landed.
		position.y = yFloor + SeaWaterController.WaterHeightAtDistance(position.magnitude);
		transform.position = position; 
		
		if (t >= 1)
		{
			fsm.ChangeToState(DESTROYING);	
		}
	}
	
	private void Destroying()
	{
		Destroy(gameObject);
	}
}
