using UnityEngine;
/// <summary>
/// this class provide a boxified interval of movement to camera
/// 
///   C *--------* D
///    /        /
/// A *--------* B
/// A <= A' <= B
/// C and D related to A' is B' and A
/// this class provide a method to get the livre interpolate point from 
/// parameter a and b
/// </summary>
public class BoxCameraController : Camera3DController
{

	public Vector3 endZOffset;

	public Vector3 zoomInScale = Vector3.one;

	protected override void MovingTo (ref Vector3 ratios)
	{		
		this.MainCamera.transform.localPosition = this.GetCameraPos (ratios);
	}
	private Vector3 GetCameraPosition (Vector3 ratios)
	{
		return this.GetCameraPos (ratios);
	}
	/// <summary>
	/// Z is inverted before interpolation, so ratio z = 1 maps to StartZ and z = 0 to EndZ plus the
	/// full endZOffset.
	/// </summary>
	private Vector3 GetCameraPos (Vector3 ratios)
	{
		ratios.z = 1 - ratios.z;
		Vector3 returnValue = this.GetPosition (ratios);
		// Offset grows with the inverted ratio: with ratio z = 0.25 the offset is 0.75 of
		// endZOffset.
		returnValue += Vector3.Lerp (Vector3.zero, endZOffset, ratios.z);
		return returnValue;
	}	
	private Vector3 GetPosition (Vector3 ratios)
	{				
		// Each axis maps a 0..1 ratio linearly; e.g. StartX 0, EndX 360, ratio 0.5 gives x = 180.
		return new Vector3 (StartX + DistanceX * ratios.x, StartY + DistanceY * ratios.y, StartZ + DistanceZ * ratios.z);
	}	

}
