/*
 * Town unit avatar that switches off its view's main collider whenever a view is set.
 */
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Characters.Controller;

public class TownUnitController : AvatarController
{
    public override bool RequiresContext
    {
        get { return false; }
    }

    public override void SetView(ActorViewController newView, System.Collections.Generic.List<ViewAnchorDefinition> anchors, float? scale)
    {
        base.SetView(newView, anchors, scale);

        viewController.MainCollider.enabled = false;
    }
}
