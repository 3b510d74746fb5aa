/*
 * After closing, shows the current HUD again and, when the active camera controller is a 3D one,
 * makes it leave its interest point.
 */
using UnityEngine;

public class FortressPopup : GamePopup
{
    public FortressPopup()
    {
    }

    protected override void AfterClose()
    {
        base.AfterClose();
        WorldSwitcher.CurrentHud.Show();

        var cameraController = CameraControllerProxy.Instance.GetController() as ICameraController3D;
        if (cameraController != null)
            cameraController.LeaveInterestPoint();
    }
}
