/*
 * Builds the record for one entry in a cinematics list: which task to run, the parameter object
 * handed to that task, a key/value map for filling localized text, and whether the entry can be
 * played. Each constructor fills these for one source type. All but the definition-based one wrap
 * the info and its PrefabPath in a generic params object. Availability is always ORed with a
 * global switch, so turning that switch on makes every entry available whatever the lock or the
 * caller's flag says.
 */
using System.Collections.Generic;
using Calnorex.Commons.Facades.Locks;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Switches;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Combat.Cinematics.Tasks;
using Calnorex.Game.Models.Cinematics;

public class CinematicItemInfo
{
    public CinematicItemInfo(CinematicDefinition definition)
    {
        TaskName = definition.TaskName;
        // Definition-based entries get an empty params object, and the definition itself is not
        // passed on to the task.
        TaskParams = new CinematicDefinitionTaskParams();

        LocalizationReplaceObj = new Dictionary<string, object>();

        LocalizationReplaceObj.Add("cinematicName", definition.Name);
        LocalizationReplaceObj.Add("cinematicType", "DefinedCinematic");

        var lockFacade = Context.Instance.GetObject<LockFacade>("lockFacade");
        // The lock facade checks the definition's lock first, and because || short-circuits, the
        // switch is read only when that lock check returns false.
        Available = lockFacade.CheckLock(definition.Lock) || UnlockAllCinematics;
    }

    public CinematicItemInfo(string taskName, CinematicInfo info, string name, bool available)
    {
        TaskName = taskName;
        Available = available || UnlockAllCinematics;
        TaskParams = new CinematicTaskWithParamsParams<CinematicInfo, string>(info, info.PrefabPath);

        LocalizationReplaceObj = new Dictionary<string, object>();

        LocalizationReplaceObj.Add("cinematicType", "SimpleCinematic");
        LocalizationReplaceObj.Add("cinematicName", name);
    }

    /// <summary>
    /// Level-up entries add only the type key, so no name key is available for their localized
    /// text.
    /// </summary>
    public CinematicItemInfo(ShogunLevelUpCinematicInfo info, bool available)
    {
        TaskName = "HeroLevelUpCinematic";
        Available = available || UnlockAllCinematics;
        TaskParams = new CinematicTaskWithParamsParams<ShogunLevelUpCinematicInfo, string>(info, info.PrefabPath);

        LocalizationReplaceObj = new Dictionary<string, object>();

        LocalizationReplaceObj.Add("cinematicType", "HeroLevelUpCinematic");
    }

    public CinematicItemInfo(UnitPresentationInfo info, bool available)
    {
        TaskName = "UnitPresentationCinematic";
        Available = available || UnlockAllCinematics;
        TaskParams = new CinematicTaskWithParamsParams<UnitPresentationInfo, string>(info, info.PrefabPath);

        LocalizationReplaceObj = new Dictionary<string, object>();

        LocalizationReplaceObj.Add("cinematicType", "UnitCinematic");
        // The name key differs by source type ("cinematicName", "unitName", "rewardName",
        // "categoryName"), so localized strings must use the key that matches the entry's source.
        LocalizationReplaceObj.Add("unitName", info.ViewDefinition.Name);
    }

    public CinematicItemInfo(DungeonCompleteRewardInfo info, bool available)
    {
        TaskName = "DungeonCompleteRewardCinematic";
        Available = available || UnlockAllCinematics;
        TaskParams = new CinematicTaskWithParamsParams<DungeonCompleteRewardInfo, string>(info, info.PrefabPath);

        LocalizationReplaceObj = new Dictionary<string, object>();

        LocalizationReplaceObj.Add("cinematicType", "DungeonCompleteReward");
        LocalizationReplaceObj.Add("rewardName", info.RewardView.Name);
    }

    public CinematicItemInfo(MultiplayerCategoryChangedInfo info, bool available)
    {
        TaskName = "MultiplayerCategoryChangedCinematic";
        Available = available || UnlockAllCinematics;
        TaskParams = new CinematicTaskWithParamsParams<MultiplayerCategoryChangedInfo, string>(info, info.PrefabPath);

        LocalizationReplaceObj = new Dictionary<string, object>();

        LocalizationReplaceObj.Add("cinematicType", "MultiplayerCategoryChanged");
        LocalizationReplaceObj.Add("categoryName", info.NewCategory.Name);
    }

    public string TaskName { get; private set; }

    public object TaskParams { get; private set; }

    public Dictionary<string, object> LocalizationReplaceObj { get; private set; }

    public bool Available { get; private set; }

    /// <summary>
    /// The service is looked up through the context on every read and the result is not cached.
    /// Each constructor reads it at most once, and only when its own availability check is false.
    /// </summary>
    private bool UnlockAllCinematics
    {
        get
        {
            var switchService = Context.Instance.GetObject<SwitchService>("switchService");
            return switchService.IsEnabled("game.unlockAllCinematics");
        }
    }
}
