/*
 * Keeps this object over an IScreenTargetable after every update. It projects the target's screen
 * position back into world space through the NGUI 3D UI camera, and with no target or no UI camera
 * it stays where it is.
 */
using Calnorex.Commons.Utils.Unity;
using UnityEngine;

public class TutorialVisualFocus : UpdateableActor { 

    public override bool RequiresContext { get { return false; } }

    public IScreenTargetable Target { get; set; }
    public Vector3 Offset { get; set; }

    protected override void Init() {
        base.Init();
    }

    protected override void PostUpdating() {
        base.PostUpdating();
        this.TryFollowTarget();
    }

    private void TryFollowTarget() {
        if(Target == null) {
            return;
        }

        Camera uiCamera = CameraControllerProxy.Instance.GetNGUI3DCamera();
        if(uiCamera == null) {
            return;
        }

        Vector3 screenPosition = Target.GetScreenPosition(Offset);

        Camera mainCamera = CameraControllerProxy.Instance.GetCamera();
        // Depth in front of the UI camera scales with the main camera's orthographic size: a size
        // of 25 gives z 1.0. With no main camera, 40 is used, giving 1.6.
        screenPosition.z = 0.04f * (mainCamera != null ? mainCamera.orthographicSize : 40f);

        Vector3 position = uiCamera.ScreenToWorldPoint(screenPosition);
        this.transform.position = position;
    }
}
