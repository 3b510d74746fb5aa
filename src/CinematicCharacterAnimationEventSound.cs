/*
 * Plays a configured sound through the context's sound manager when an animation raises a "swing"
 * or "hit" event. Other event names, or an empty id, play nothing.
 */
using Calnorex.Commons.Injection;
using UnityEngine;

using Calnorex.Commons.Utils.Unity;


public class CinematicCharacterAnimationEventSound : Actor
{
	public string SwingSoundId;
	public string HitSoundId;


	public override bool RequiresContext
	{
		get { return false; }
	}
		
	public void ManageEvent( string eventName )
	{
		
		string key = null;

			
		switch( eventName )
		{
			case "swing":
				key = SwingSoundId;
			break;
			case "hit":
				key = HitSoundId;
			break;
			
		}
		
		if( !string.IsNullOrEmpty( key ) )
		{
			SoundManager soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
			soundManager.PlaySound(key, null, null);
		}
	}
	
	/// <summary>
	/// Logs an error that names the object and the event.
	/// </summary>
	public void NewEvent( string eventName)
	{
		Debug.LogError("Event with default Function Name in " + gameObject.name + " with eventName: " + eventName);
	}
		
}
