/*
 * Actor subclass whose only change is reporting that it needs no context.
 */
using Calnorex.Commons.Actors;


public class LoadTownScope : Actor {

	public override bool RequiresContext {
		get {
			return false;
		}
	}

}
