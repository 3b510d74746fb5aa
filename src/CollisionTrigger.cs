/*
 * Turns Unity trigger and collision callbacks on this object into OnCollision events that carry
 * the other object's CollisionTarget. Because it derives from CollisionTarget, it is also
 * registered for collision ignoring. Colliders with no CollisionTarget on themselves, their
 * children or their parents raise no event.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Events;

public class CollisionTrigger : CollisionTarget 
{

	/// <summary>
	/// Per-instance weak event, so each trigger has its own subscribers.
	/// </summary>
	private WeakEvent<CollisionEventArgs> weakCollided = new WeakEvent<CollisionEventArgs>();
	
	public event EventHandler<CollisionEventArgs> OnCollision
	{
		add
		{
			weakCollided.AddHandler(value);
		}
		remove
		{
			weakCollided.RemoveHandler(value);
		}
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		CollisionTarget other = collider.GetComponent<CollisionTarget>();
		if (other == null)
		{
			other = collider.GetComponentInChildren<CollisionTarget>();
		}
		if (other == null)
		{
			other = collider.GetComponentInParent<CollisionTarget>();
		}
		if (other != null)
		{
			// Trigger callbacks carry no contact data, so the other collider's position and a zero
			// velocity stand in for them.
			Invoke(new CollisionEventArgs(collider.transform.position, Vector3.zero, other));
		}
	}
	
	
	private void OnCollisionEnter(Collision collision)
	{
		CollisionTarget other = collision.collider.GetComponent<CollisionTarget>();
		if (other == null)
		{
			other = collision.collider.GetComponentInChildren<CollisionTarget>();
		}
		if (other == null)
		{
			other = collision.collider.GetComponentInParent<CollisionTarget>();
		}
		if (other != null)
		{
			// Only the first contact point is reported.
			Invoke(new CollisionEventArgs(collision.contacts[0].point, collision.relativeVelocity, other));
		}
	}
	
	

	
	
	
	private void Invoke(CollisionEventArgs evt)
	{
		
		// Every dispatched collision is written to the Unity log.
		Debug.Log("Source: " + this.name + ", collision With target: " + evt.Target.name + " of Type " + evt.Target.collisionType.ToString());

		weakCollided.Dispatch(this, evt);
	}
}
