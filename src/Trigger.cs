using System;

/// <summary>
/// The triggers of an item controller's state machine, set by the item's interactions; those
/// that run an action of the item's state share the action's name.
/// </summary>
public static class Trigger
{
    public const String activate = "activate";

    public const String upgrade = "upgrade";

    public const String enter = "enter";

    public const String accelerate = "accelerate";

    public const String accelerateByAds = "accelerateByAds";

    public const String press = "press";
}
