/*
 * Tracks every live CollisionTarget in a static registry grouped by CollisionTargetType, through
 * weak references. It also keeps a set of type pairs whose physics collisions are disabled. At
 * Start each target checks itself against every registered one and calls Physics.IgnoreCollision
 * for ignored pairs before adding itself, and OnDestroy removes it again. Water and Ship are
 * paired as ignored from the start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Events;

public class CollisionTarget : MonoBehaviour 
{
	public CollisionTargetType collisionType;
	/// <summary>
	/// Add and remove go to a static weak event, so handlers are shared across all instances.
	/// </summary>
	public event EventHandler<CollisionEventArgs> OnTargetRegistered
	{
		add
		{
			targetRegistered.AddHandler(value);
		}
		remove
		{
			targetRegistered.RemoveHandler(value);
		}
	}
	
	public Collider mainCollider;

	/// <summary>
	/// Shared by all instances; weak references let destroyed targets drop out on the next
	/// Unregister of the same type.
	/// </summary>
	private static Dictionary<CollisionTargetType, List<WeakReference>> targets = new Dictionary<CollisionTargetType, List<WeakReference>>();
	private static WeakEvent<CollisionEventArgs> targetRegistered = new WeakEvent<CollisionEventArgs>();
	
	private static HashSet<string> ignoredCollisions = new HashSet<string>();

	private bool registered;

	static CollisionTarget()
	{
		// Runs once before first use of the class, so Water/Ship collisions are ignored for every
		// target registered later.
		IgnoreCollision(CollisionTargetType.Water, CollisionTargetType.Ship);
	}

	
	public static void IgnoreCollision(CollisionTargetType type1, CollisionTargetType type2)
	{
		// Only one order is stored, for example "Water&Ship"; IsIgnored checks both orders, so the
		// pair's order does not matter.
		string key = type1.ToString() + "&" + type2.ToString();
		ignoredCollisions.Add(key);
	}
	
	public static bool IsIgnored(CollisionTargetType type1, CollisionTargetType type2)
	{
		string key = type1.ToString() + "&" + type2.ToString();
		string otherKey = type2.ToString() + "&" + type1.ToString();
		return ignoredCollisions.Contains(key) || ignoredCollisions.Contains(otherKey);
	}
	
	private static void ConfigureIgnoreCollision(CollisionTarget target)
	{
		// Pairs are only set at registration, so a pair added with IgnoreCollision later applies
		// only to targets registered after that.
		foreach (List<WeakReference> otherList in targets.Values)
		{
			foreach (WeakReference otherWeakRef in otherList)
			{
				if (otherWeakRef.Target != null)
				{
					CollisionTarget otherTarget = otherWeakRef.Target as CollisionTarget;
					if (IsIgnored(target.collisionType, otherTarget.collisionType))
					{
						Physics.IgnoreCollision(otherTarget.mainCollider, target.mainCollider);
					}
				}
			}
		}
	}

	private static void Register(CollisionTarget target)
	{
		
		// This runs before the target adds itself, so it is never paired with itself.
		ConfigureIgnoreCollision(target);
		
		if (!targets.ContainsKey(target.collisionType))
		{
			targets[target.collisionType] = new List<WeakReference>();
		}
		List<WeakReference> list = targets[target.collisionType];
		
		list.Add(new WeakReference(target));
	}
	
	private static void Unregister(CollisionTarget target)
	{
		
		// The list is rebuilt without this target and without any references whose objects are
		// already gone.
		List<WeakReference> list = targets[target.collisionType];
		List<WeakReference> newlist = new List<WeakReference>();
		
		foreach (WeakReference weakRef in list)
		{
			if (weakRef.Target == target)
			{
				weakRef.Target = null;
			}
			if (weakRef.Target != null)
			{
				newlist.Add(weakRef);
			}
		}
		
		if (newlist.Count > 0)
		{
			targets[target.collisionType] = newlist;
		}
		else
		{
			// An emptied type is removed so the dictionary holds no empty lists.
			targets.Remove(target.collisionType);
		}
	}
	
	
	
	void Awake()
	{
		// The collider is looked up on this object first, then on its children, then on its
		// parents.
		mainCollider = GetComponent<Collider>();
		if (mainCollider == null)
		{
			mainCollider = GetComponentInChildren<Collider>();
		}
		if (mainCollider == null)
		{
			mainCollider = GetComponentInParent<Collider>();
		}
	}
	
	void Start()
	{
		// Registration waits for Start so that every object's Awake has already found its
		// mainCollider.
		Register(this);
		
		registered = true;
	}
	

	
	void OnDestroy()
	{
		// A target destroyed before Start never registered, and without this check the dictionary
		// lookup in Unregister could throw.
		if (registered)
		{
			Unregister(this);
		}
	}
	
}



/// <summary>
/// Data for one collision event: the other target, a contact point and the relative velocity.
/// </summary>
public class CollisionEventArgs : EventArgs
{
	public CollisionTarget Target;
	public Vector3 ContactPoint;
	public Vector3 RelativeVelocity;
	
	public CollisionEventArgs(Vector3 contactPoint, Vector3 relativeVelocity, CollisionTarget target)
	{
		ContactPoint = contactPoint;
		RelativeVelocity = relativeVelocity;
		Target = target;
	}
}
