/*
 * A HUD actor, needing no context, that writes an XP label, a progress bar and a level label.
 */
using UnityEngine;

public class HUDXPBar : Actor {
	
	public UISprite ProgressBar;
	public UILabel XPLabel;
	public UILabel LvlLabel;

	public override bool RequiresContext {
		get {
			return false;
		}
	}

	protected override void Init () {

		base.Init ();
		
	}

	public void SetXP(int xp, int xpToNextLevel, int levelStartingXP){
		XPLabel.text = xp + "/" + xpToNextLevel;
		// The label shows total XP over the next threshold, while the bar fills only within the
		// level: xp 700, next 900 and start 500 give 700/900 and 0.5.
		ProgressBar.fillAmount = (float)(xp - levelStartingXP) / (xpToNextLevel - levelStartingXP);
	}

	public void SetLevel(int level){
		LvlLabel.text = level.ToString();
	}
}
