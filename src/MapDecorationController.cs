/*
 * Plays a decoration's "activated" animation at random intervals. A new interval between 20 and 30
 * seconds is drawn at init and after each play.
 */
using UnityEngine;

using Calnorex.Commons.Utils.Randoms;

public class MapDecorationController : ActorController {
    private float elapsedTime;
    private float loopTime = 3;

    public MapDecorationController()
      : base() {
    }

    protected override void Init() {
        base.Init();
        loopTime = RandomUtils.Default.Range(20f, 30f);
    }

    protected override void Updating() {
        base.Updating();
        if (elapsedTime >= loopTime) {
            elapsedTime = 0;
            loopTime = RandomUtils.Default.Range(20f, 30f);

            viewController.PlayAnimation("activated");
        }
        // Time is added after the check, so the animation plays on the first update once the
        // accumulated time reaches the interval.
        elapsedTime += Time.deltaTime;
    }
}
