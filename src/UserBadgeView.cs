/*
 * Shows an arena badge for a battle point total. The shield sprite comes from the category type
 * and up to three stars from its level. Negative points hide the badge.
 */
using System;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class UserBadgeView : Actor
{
	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}
	
	public void Setup(int battlePoints)
	{
		// Only negative points hide the badge; zero is still looked up as a category.
		if (battlePoints < 0)
		{
			base.gameObject.SetActive(false);
			return;
		}
		ArenaFacade objectCast = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
		CategoryDefinition categoryByPoints = objectCast.GetCategoryByPoints(battlePoints);
		UISprite componentByName = UnityUtils.GetComponentByName<UISprite>(base.gameObject, "shieldHolder/shield");
		// The sprite name is "shield" followed by the category type, so the atlas needs one sprite
		// per type.
		componentByName.spriteName = "shield" + categoryByPoints.Type;
		// Stars light cumulatively: Level 2 shows star1 and star2, and any level above 3 still
		// shows three.
		UnityUtils.GetComponentByName<UISprite>(base.gameObject, "starsGrid/star1").gameObject.SetActive(categoryByPoints.Level > 0);
		UnityUtils.GetComponentByName<UISprite>(base.gameObject, "starsGrid/star2").gameObject.SetActive(categoryByPoints.Level > 1);
		UnityUtils.GetComponentByName<UISprite>(base.gameObject, "starsGrid/star3").gameObject.SetActive(categoryByPoints.Level > 2);
	}
}
