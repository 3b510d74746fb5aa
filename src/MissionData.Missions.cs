using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;

/// <summary>
/// The combats of the map's missions, dungeons among them.
/// </summary>
public partial class MissionData
{
    /// <summary>
    /// A mission as the map defines it, with no enemy army. The mission's view must be defined:
    /// its type, continent and territory come from it.
    /// </summary>
    public MissionData(MissionDefinition mission) : this(mission, null, false)
    {
    }

    /// <summary>
    /// A mission fought against the army set up for it; defending is set when the user holds
    /// the mission's castle or tower and fights to keep it.
    /// </summary>
    public MissionData(MissionDefinition mission, EnemyArmy opponentArmy, bool defending) : this()
    {
        MissionViewDefinition view = SettingsModel.Instance.GetSettings<MapViewSettings>().GetMissionViewDefinition(mission.Code);
        MissionCode = mission.Code;
        MissionId = mission.ItemId;
        missionType = view.ViewType.ToString();
        ContinentCode = view.ContinentCode;
        TerritoryCode = view.TerritoryCode;
        IsDungeon = mission.Type.IsAny(Calnorex.Game.Models.Maps.Definitions.MissionType.Dungeon, Calnorex.Game.Models.Maps.Definitions.MissionType.DungeonCastle);
        IsLastDungeonFloor = mission.Type == Calnorex.Game.Models.Maps.Definitions.MissionType.DungeonCastle;
        if (mission.CombatConstraint != null)
        {
            CombatRules = mission.CombatConstraint;
        }
        userStartChance = mission.UserStartChance;
        if (mission.EnemyConstraint != null && mission.EnemyConstraint.AIConstraint != null)
        {
            opponentAIRandomChance = mission.EnemyConstraint.AIConstraint.RandomChance;
        }
        OpponentArmy = opponentArmy;
        Defending = defending;
        PresentBattlefield = true;
    }
}
