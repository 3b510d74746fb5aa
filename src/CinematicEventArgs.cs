/*
 * Event data that carries the cinematic an event concerns; it is set once by the constructor.
 */
using System;

public class CinematicEventArgs : EventArgs
{
    public CinematicEventArgs(BaseCinematic cinematic)
	{
		Cinematic = cinematic;
	}

	public BaseCinematic Cinematic { get; private set; }
}
