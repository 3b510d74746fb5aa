/*
 * Card view that exposes its category icon as a focus target on the NGUI 2D camera, shows the
 * front face on Init, and makes FlipToBack do nothing.
 */
using UnityEngine;
using Calnorex.Commons.Events;

public class UnitInfoCardView : StockableCardView {
    public Transform categoryIcon;

    public TransformTargetable CategoryFocus { get; private set; }

    protected override void Init() {
        base.Init();

        this.CategoryFocus = new TransformTargetable(this.categoryIcon, CameraControllerProxy.Instance.GetNGUI2DCamera());
        this.FlipToFace(this.FrontFace, false, true);
    }

    public override void FlipToBack() { }
}
