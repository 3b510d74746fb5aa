/*
 * Overrides only RequiresContext, returning false; everything else is inherited.
 */
using Calnorex.Commons.Interaction;


public class TownNoInteractionStrategy : InteractionStrategy
{
	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}

}
