using UnityEngine;

/// <summary>
/// This class is a "subject" in the observer pattern. All you have to do to make
/// your own subject like this is create an event delegate method with the same
/// signature as the "SubjectEvent" (below), and then add an event to your custom
/// subject. As long as you both have a reference to the thing that you want to
/// call the event on, and you attach an eventListener (OnEvent or whatever
/// you want to call the delegate), then you can call the event at the moment and
/// by calling subject.Dispatch();
/// </summary>

public delegate void SubjectEvent();

public class Subject : MonoBehaviour
{
	public event SubjectEvent notifyEvent;
	
	public void Dispatch()
	{
		// With no listeners the event is null, and invoking it would throw.
		if (notifyEvent != null)
		{
			// Listeners run synchronously in subscription order, and an exception stops the rest.
			notifyEvent();
		}
	}
}
