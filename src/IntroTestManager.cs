/*
 * On init, plays the "Intro" animation on each ActorViewController under UnitsPlaceholder that is
 * active in the hierarchy.
 */
using UnityEngine;

public class IntroTestManager : Actor {
	
	public Transform UnitsPlaceholder;

	public override bool RequiresContext {
		get {
			return false;
		}
	}

	protected override void Init () {
		base.Init ();
		var views = UnitsPlaceholder.GetComponentsInChildren <ActorViewController>();
		foreach (ActorViewController a in views) {
			if (a.gameObject.activeInHierarchy) {
				a.PlayAnimation("Intro");
			}
		}
	}

}
