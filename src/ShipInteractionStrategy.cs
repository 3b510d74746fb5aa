/*
 * Map ship interactive that deepens its box collider in Init and, on tap, activates the ship
 * controller unless the game.disableCombat switch is on. Other gestures do nothing, and every
 * filter matches.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Services.Switches;

public class ShipInteractionStrategy : Actor, IInteractive
{
    public MapShipController shipController;

    public ShipInteractionStrategy()
    {
    }

    public virtual void StartPress(UnityEngine.Vector3 hitPos)
    {
    }

    public virtual void EndPress()
    {
    }

    public virtual void ChainedAction() { }

    public virtual void PressHeld() { }

    public virtual void StartSwipe() { }

    public virtual void Swiping() { }

    public virtual void EndSwipe() { }

    public virtual int SwipeType { get; set; }

    protected override void Init()
    {
        base.Init();
        // Needs a BoxCollider on the object; only the z size changes, to 75, while x and y keep
        // their values.
        var box = GetComponent<UnityEngine.BoxCollider>();
        var size = box.size;
        size.z = 75;
        box.size = size;
    }

    public void Tap(UnityEngine.Vector3 hitPos)
    {
        SwitchService switchService = Context.Instance.GetObjectOrDefault<SwitchService>("switchService");
        // A missing switch service counts as combat being enabled.
        bool isEnabled = switchService != null && switchService.IsEnabled("game.disableCombat");
        if (!isEnabled)
        {
            shipController.Activate();
        }
    }

    public virtual bool MatchFilter(InteractionFilter filter)
    {
        return true;
    }
}
