/*
 * One ranking row: fills the name, position and points texts, and starts loading the player
 * picture only when a non-empty URL is given.
 */
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Rankings;

using System.Collections.Generic;

public class RankingSlotView : Actor
{
	public override bool RequiresContext
	{
		get{return false;}
	}

	public void SetupData(RankingUser user, string pictureUrl)
	{
		var replace = new Dictionary<string, object>();
		
		replace["userName"] = user.Nickname;
		replace["position"] = user.Position;
		replace["battlePoints"] = user.Score;
	
		GetComponent<LocaleFiller>().Refresh(replace);
		
		// With no URL, the "PlayerPict" loader is left as it is.
		if( !string.IsNullOrEmpty(pictureUrl) )
		{
			var externalPictureLoader = UnityUtils.GetComponentByName<ExternalPictureLoader>(this.gameObject, "PlayerPict");
			externalPictureLoader.SetURL(pictureUrl);
		}
	}
}
