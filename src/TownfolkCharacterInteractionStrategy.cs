/*
 * A tap runs the character's tap, or a pending TapDelegate, then interacts with the character's
 * home; filters are matched against that home.
 */
using Calnorex.Commons.Interaction;

public class TownfolkCharacterInteractionStrategy : TownCharacterInteractionStrategy
{
	private HouseBuildingController Home
	{

		get
		{
			return ((TownsfolkController) Controller).Home;
        }
    }

    public override void Tap(UnityEngine.Vector3 hitPos)
    {
        base.Tap(hitPos);
		Home.Interact();
	}

	public override bool MatchFilter(InteractionFilter filter)
	{
		return filter.MatchFilter(Home);
	}
}
