/*
 * Turns the object to face the same way as the main camera once at initialisation and, unless
 * ExecuteOnce is set, again on every update.
 */
using UnityEngine;

public class BillboardTransform : UpdateableActor 
{
	public bool ExecuteOnce;

	public override bool RequiresContext {
		get {
			return false;
		}
	}

	protected override void Init()
	{
		base.Init();

		if(Camera.main != null)		
			transform.forward = Camera.main.transform.forward.normalized;
	}

	protected override void Updating ()
	{
		base.Updating ();

		if(!ExecuteOnce && Camera.main != null)		
			transform.forward = Camera.main.transform.forward.normalized;
	}
}
