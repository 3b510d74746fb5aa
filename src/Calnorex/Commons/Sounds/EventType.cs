/*
 * Two sound event kinds, Click and Over; the name clashes with UnityEngine.EventType wherever both
 * namespaces are imported.
 */
namespace Calnorex.Commons.Sounds {
	public enum EventType {
		Click,
		Over
	}
	
}
