/*
 * Town strategy whose idle state selects the item on press, unselects it on release and enters on
 * an enter trigger when CanEnter allows. On tap it focuses the camera with Controller.Enter as the
 * callback, unless the camera is animating or showing an interest point.
 */
using Calnorex.Commons.FSM;
using Calnorex.Commons.Interaction;

public class NotAvailableInteractionStrategy : TownInteractionStrategy
{
	public NotAvailableInteractionStrategy() {}
	public override bool RequiresContext {
		get { return false; }
	}

	public new ItemController<Calnorex.Game.Facades.Items.GameItemFacade> Controller {
        get { return base.Controller; }
    }

    protected override void StateIdle() {
        if (fsm.GetTrigger("startPress")) {
			Controller.Select();
		}
        if (fsm.GetTrigger("endPress")) {
			Controller.Unselect();
		}
        if (fsm.GetTrigger("enter") && Controller.CanEnter) {
            Controller.Enter();
        }
        if (fsm.GetTrigger("tap")) {
			var cameraController = (ICameraController3D) CameraControllerProxy.Instance.GetController();
			if (!cameraController.AnimatingInterestPoint && !cameraController.ShowingInterestPoint)
				Focus(Controller.Enter, false, false);
        }
		// Checked on every idle update, so OnFocusCompleted runs when the focus started by a tap
		// reports completion.
		if (focusStatus != null && focusStatus.Completed)
		{
			OnFocusCompleted();
		}
    }
}
