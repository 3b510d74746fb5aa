using UnityEngine;

public class AnchoredTransform : UpdateableActor {

	public Transform Anchor;

	/// <summary>
	/// Copies only the anchor's world position, after the base update. Rotation and scale are left
	/// unchanged.
	/// </summary>
	protected override void PostUpdating(){
		base.PostUpdating();
		//Moves to the anchor position
		if(Anchor != null)
			transform.position = Anchor.transform.position;
	}
}
