/*
 * Registers this object's Camera with the shared CameraController as the "Drag" layer on Init and
 * unregisters it on removal, once registration has run.
 */
using Calnorex.Commons.Injection;
using UnityEngine;

public class DragCameraController : Actor {
	
	private CameraController cameraController;
	private bool Registered;
	
	public override bool RequiresContext {
		get {
			return false;
		}
	}
	
	protected override void Init() 
	{
		cameraController = CameraControllerProxy.Instance.GetController<CameraController>();
		cameraController.RegisterCameraLayer(GetComponent<Camera>(), "Drag");
		Registered = true;
	}
	protected override void Removing() 
	{
		base.Removing ();
		if (cameraController != null && Registered) 
		{
			cameraController.UnregisterCameraLayer("Drag");
		}
	}
}
