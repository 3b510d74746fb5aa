/*
 * Shows the player's XP on the HUD. HUDXPResource reads the XP LeveledStat from the user stats
 * facade and reports, for any XP value, the bounds of its level and the level number.
 * XPResourceView finds its widgets under the given container. On each update it runs a one-second
 * coroutine on its parent actor that moves from the old value to the new one. The level bounds are
 * recomputed for every animated value, so the bar and the level label can cross into the next
 * level mid-animation.
 */
using UnityEngine;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Stats;

namespace Calnorex.Game.HUD {
	public class HUDXPResource : HUDResource {

		private GameUserStatsFacade userStatsFacade;
		private LeveledStat stat;
		
		/// <summary>
		/// The facade is fetched by name from the injection context, and Value is seeded so the
		/// view has a starting value.
		/// </summary>
		public HUDXPResource() {

			userStatsFacade = Context.Instance.GetObject<GameUserStatsFacade>("userStatsFacade");
			UserStats stats = userStatsFacade.GetStats();
			stat = stats.GetStat<LeveledStat>(StatUnit.Xp);

			Value = GetValue();
		}
		
		protected override int GetValue () {
			return stat.Value;
		}
		
		/// <summary>
		/// min is the XP at which the level of xp starts and max is the XP the next level requires.
		/// For example, if level 3 starts at 500 and level 4 needs 900, any xp from 500 to 899
		/// gives 500, 900 and 3.
		/// </summary>
		public void GetLimits(int xp, out int min, out int max, out int level) {
			
			LevelDefinition definition = stat.GetLevelByValue(xp);
			
			min = definition.Required;
			max = stat.GetRequiredValue(definition.Num + 1);
			level = definition.Num;
			
		}

		/// <summary>
		/// Same as the overload above, but for the level the stat currently holds.
		/// </summary>
		public void GetLimits(out int min, out int max, out int level) {

			LevelDefinition definition = stat.GetLevel();

			min = definition.Required;
			max = stat.GetRequiredValue(definition.Num + 1);
			level = definition.Num;

		}
	}

	public class XPResourceView : ResourceView {

		public UISprite ProgressBar;
		public UILabel XPLabel;
		public UILabel LvlLabel;
		public UISprite XpStar;

		private System.Collections.IEnumerator runningCoroutine = null;
		
		public XPResourceView(Actor parent, Transform container, HUDResource resource) : base(parent, resource) {

			ProgressBar = container.FindChild("ProgressBar").GetComponent<UISprite>();
			XPLabel = container.FindChild("XPLabel").GetComponent<UILabel>();
			LvlLabel = container.FindChild("LvlLabel").GetComponent<UILabel>();
			XpStar = container.FindChild("xpStar").GetComponent<UISprite>();
			UpdateTo(resource.Value);

		}
		
		System.Collections.IEnumerator AnimateCounter(int oldValue, int newValue) {

			float points = 0;
			int deltaPoint = newValue - oldValue;
			int sign = (deltaPoint <= 0) ? -1 : 1;
			
			// elapsedTime adds up frame times, so the count takes about one second at any frame
			// rate. The final SetValue then lands exactly on newValue.
			for(float elapsedTime = 0; elapsedTime < 1f; elapsedTime += Time.deltaTime) {
				
				points = Mathf.Lerp(oldValue, newValue, (elapsedTime / 1f));
				
				SetValue(points);
				
				yield return null;
			}
			
			SetValue(newValue);
			
			runningCoroutine = null;
			
		}
		
		private void SetValue(float xpValue) {
			
			HUDXPResource resource = (HUDXPResource)Resource;

			int min;
			int max;
			int level;

			// The limits come from the floored animated value, so they follow whichever level the
			// bar is passing through.
			resource.GetLimits(Mathf.FloorToInt(xpValue), out min, out max, out level);
			
			SetXP(xpValue, min, max);
			SetLevel(level);

		}

		protected override void UpdateTo(int newValue) {
			
			// A running animation is stopped first, so two coroutines never write the widgets at
			// once.
			if(runningCoroutine != null) {

				Parent.StopCoroutine(runningCoroutine);
				runningCoroutine = null;
			}
			
			runningCoroutine = AnimateCounter(Resource.Value, newValue);
			Parent.StartCoroutine(runningCoroutine);
			
		}
		
		public override Vector3 GetPosition() {
			return XpStar.transform.position;
		}
		
		public void SetXP(float xp, int levelMinXP, int levelMaxXP){

			// The label and the bar show progress inside the level: 700 XP in a level from 500 to
			// 900 reads 200/400 and fills the bar to 0.5.
			XPLabel.text = Mathf.RoundToInt(xp - levelMinXP) + "/" + (levelMaxXP - levelMinXP);

			ProgressBar.fillAmount = (xp - levelMinXP) / (levelMaxXP - levelMinXP);
		}
		
		public void SetLevel(int level){
			LvlLabel.text = level.ToString();
		}

	}
}
