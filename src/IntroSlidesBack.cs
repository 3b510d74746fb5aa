/*
 * Plays numbered intro slide animations and calls back when the end event arrives through
 * AnimationEnded. At Start every AnimatedTK2DAlphaRecursive child is made fully transparent.
 */
using UnityEngine;
using System;

public class IntroSlidesBack : MonoBehaviour {
	public Animator slidePlayer;
	private Action onTweenEnded;

	// Use this for initialization
	void Start () {
		AnimatedTK2DAlphaRecursive[] children = gameObject.GetComponentsInChildren<AnimatedTK2DAlphaRecursive>();
		foreach(AnimatedTK2DAlphaRecursive child in children){
			child.alpha = 0f;
			child.RefreshAlpha();
		}
	}
	
	public void ShowSlide(int index, Action onEnded) {
		// Only one callback is kept; calling ShowSlide again before the end event replaces it.
		onTweenEnded = onEnded;
		// The index is zero-padded to two digits, so ShowSlide(3) plays "slide03" and
		// ShowSlide(12) plays "slide12".
		slidePlayer.Play("slide" + index.ToString().PadLeft(2, '0') );
	}
	
	public void AnimationEnded() {
		if (onTweenEnded != null) onTweenEnded();
	}
}
