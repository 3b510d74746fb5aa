using Calnorex.Commons.Events;

/// <summary>
/// A controller of the town that is no item (the summon balls): it hands the game's events on.
/// </summary>
public class BaseController : Actor
{
    protected BasicEventManager EventManager { get; set; }
}
