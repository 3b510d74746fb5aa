/*
 * Runs a town gate that plays its opened-door animation at Init if the dungeons facade reports it
 * unlocked; entering the gate enters the dungeons facade.
 */
using Calnorex.Game.Facades.Dungeons;

public class UnderworldGateController : BuildingController
{
    DungeonsFacade DungeonFacade;
    bool opened;

    protected override void Init()
    {
        base.Init();

        DungeonFacade = Calnorex.Commons.Injection.Context.Instance.GetObject<DungeonsFacade>();

        if (DungeonFacade.IsUnlocked())
            GoToOpenedState();
    }

    /// <summary>
    /// The opened flag keeps the door animation from playing twice.
    /// </summary>
    void GoToOpenedState()
    {
        if (!opened)
        {
            opened = true;
            viewController.PlayAnimation("Hell_Door_Opened");
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        DungeonFacade.Enter();
    }
}
