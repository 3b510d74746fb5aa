using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;

/// <summary>
/// What a combat is fought for, as the combat world receives it: a map or dungeon mission with the
/// enemy army set up for it, an arena opponent, or a custom combat. A custom combat keyed by a
/// mission's code may be set on that mission's data; its settings then rule the combat.
/// </summary>
public class MissionData
{
    private const int ArenaUserStartChance = 50;

    private readonly int seed;
    private int? userStartChance;
    private int opponentAIRandomChance;

    #region Constructors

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

    /// <summary>
    /// A custom combat, fought with its own teams and on its own terrain.
    /// </summary>
    public MissionData(CustomCombatDefinition customCombatDef) : this()
    {
        CustomCombatDef = customCombatDef;
        TerritoryCode = customCombatDef.TerrainCode;
        PresentBattlefield = true;
    }

    /// <summary>
    /// An arena attack against the opponent's defending army, on the arena's terrain.
    /// </summary>
    public MissionData(ArenaPlayer opponent, bool presentBattlefield) : this()
    {
        missionType = ArenaMissionType;
        OpponentPlayer = opponent;
        OpponentArmy = opponent.Army;
        PresentBattlefield = presentBattlefield;
    }

    private MissionData()
    {
        seed = RandomUtils.Default.Next();
        CombatRules = new CombatConstraint();
    }

    #endregion

    #region Mission

    /// <summary>The mission's code, or null when the combat is not a mission's.</summary>
    public int? MissionCode { get; private set; }

    /// <summary>The id of the mission's item on the map, or null.</summary>
    public int? MissionId { get; private set; }

    private string missionType;

    /// <summary>The mission type of the arena's terrain.</summary>
    public const string ArenaMissionType = "arena";

    /// <summary>
    /// The kind of mission, a MissionViewDefinition.MissionViewType name, which picks the
    /// terrain and the cinematics; a custom combat gives its own.
    /// </summary>
    public string MissionType
    {
        get { return IsCustomCombat && !string.IsNullOrEmpty(CustomCombatDef.MissionType) ? CustomCombatDef.MissionType : missionType; }
    }

    public int? ContinentCode { get; private set; }

    public int? TerritoryCode { get; private set; }

    public bool IsDungeon { get; private set; }

    /// <summary>Whether the mission is the castle that closes its dungeon.</summary>
    public bool IsLastDungeonFloor { get; private set; }

    public bool Defending { get; private set; }

    /// <summary>
    /// The mission's combat rules; other combats have none.
    /// </summary>
    public CombatConstraint CombatRules { get; private set; }

    #endregion

    #region Opponent

    public ArenaPlayer OpponentPlayer { get; private set; }

    public bool Multiplayer
    {
        get { return OpponentPlayer != null; }
    }

    public EnemyArmy OpponentArmy { get; private set; }

    /// <summary>
    /// The chance, out of 100, that the opponent's AI plays at random.
    /// </summary>
    public int OpponentAIRandomChance
    {
        get
        {
            if (IsCustomCombat)
            {
                return CustomCombatDef.OpponentAIRandomChance;
            }
            return opponentAIRandomChance;
        }
    }

    #endregion

    #region Custom combat

    public CustomCombatDefinition CustomCombatDef { get; private set; }

    public bool IsCustomCombat
    {
        get { return CustomCombatDef != null; }
    }

    public void SetCustomCombatDef(CustomCombatDefinition customCombatDef)
    {
        CustomCombatDef = customCombatDef;
    }

    /// <summary>The team the user fights with, by name, or null for his own units.</summary>
    public string UserTeam
    {
        get { return IsCustomCombat ? CustomCombatDef.UserTeam : null; }
    }

    /// <summary>The opponent's team by name, or null for the opponent's army.</summary>
    public string OpponentTeam
    {
        get { return IsCustomCombat ? CustomCombatDef.OpponentTeam : null; }
    }

    public bool DeployingDefense
    {
        get { return IsCustomCombat && CustomCombatDef.DeployingDefense; }
    }

    public bool SkipCoinFlip
    {
        get { return IsCustomCombat && CustomCombatDef.SkipCoinFlip; }
    }

    public bool SkipResults
    {
        get { return IsCustomCombat && CustomCombatDef.SkipResults; }
    }

    /// <summary>The world to go to when the combat ends, or null for the map.</summary>
    public string EndWorldTarget
    {
        get { return IsCustomCombat ? CustomCombatDef.EndWorldTarget : null; }
    }

    /// <summary>The tag of the item the end world focuses on, or null.</summary>
    public string EndWorldTargetTag
    {
        get { return IsCustomCombat ? CustomCombatDef.EndWorldTargetTag : null; }
    }

    #endregion

    #region Start

    /// <summary>
    /// Whether the battlefield is presented before the deploy.
    /// </summary>
    public bool PresentBattlefield { get; private set; }

    /// <summary>
    /// The chance, out of 100, that the user moves first.
    /// </summary>
    public int UserStartChance
    {
        get
        {
            if (IsCustomCombat)
            {
                return CustomCombatDef.UserStartChance;
            }
            return userStartChance ?? ArenaUserStartChance;
        }
    }

    /// <summary>
    /// The seed of the combat's random draws: the custom combat's when it fixes one, else one
    /// drawn when this data was made.
    /// </summary>
    public int GetCombatSeed()
    {
        return IsCustomCombat && CustomCombatDef.RandomSeed.HasValue ? CustomCombatDef.RandomSeed.Value : seed;
    }

    #endregion
}
