/*
 * Angle sets the mark sprite's local rotation about z to the given degrees.
 */
using UnityEngine;

public class CompassRoseController : Actor
{
	public UISprite mark;
	public CompassRoseController ()
	{
	}
	
	public void Angle (float deg){
		this.mark.transform.localRotation = Quaternion.Euler(0,0,deg);
	}
}
