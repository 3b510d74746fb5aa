/*
 * Relays an animation end event to its IntroSlidesBack so that controller's pending callback runs.
 */
using UnityEngine;

public class IntroSlideEndAnimTester : MonoBehaviour {
	public IntroSlidesBack slidesController;
	public void OnAnimationEnd() {
		slidesController.AnimationEnded();
	}
}
