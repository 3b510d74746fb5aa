/*
 * Each frame, when the target button's enabled state differs from the flag, applies the flag to
 * its button color components.
 */
using UnityEngine;

public class SetButtonState : MonoBehaviour {
	
	public UIButton target;
	public bool enabled = true;

	void Start () {
	
	}
	
	void Update () {
		if (target != null) {
			if(target.isEnabled != enabled) {
				UIButtonColor[] uibs = target.GetComponents<UIButtonColor>();
				
				foreach(UIButtonColor uibc in uibs) {
					uibc.isEnabled = enabled;	
				}
			}
		}
	}
}
