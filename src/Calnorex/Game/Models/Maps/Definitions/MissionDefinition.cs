/*
 * Describes one map mission and its fixed kind. MissionDefinition holds settings given at
 * construction, plus a territory, a sea route and a visibility lock that are assigned afterwards.
 * It also acts as a factory that turns itself into an ItemMissionState capability for a placed
 * item. MissionType is a closed set of named instances, each carrying six flags, and each
 * registers itself by name as it is built so that GetByName can resolve a stored name back to the
 * shared instance. Because the instances are shared, comparing them by reference, as IsAny does,
 * is enough.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks;
using Calnorex.Game.Models.Capabilities.Maps;

namespace Calnorex.Game.Models.Maps.Definitions
{
    public class MissionDefinition : ICapability, IDynamicCapabilityFactory
    {
        public MissionDefinition(int code, int itemId, MissionType type, int chestProbabilityModifier, int userStartChance, TutorialConstraint tutorialConstraint, CombatConstraint combatConstraint, ArmyConstraint enemyConstraint)
        {
            Code = code;
            ItemId = itemId;
            Type = type;
            ChestProbabilityModifier = chestProbabilityModifier;
            UserStartChance = userStartChance;
            TutorialConstraint = tutorialConstraint;
            CombatConstraint = combatConstraint;
            EnemyConstraint = enemyConstraint;
        }

        public string Name { get { return "MissionDefinition"; } }
        public int Code { get; private set; }
        public int ItemId { get; private set; }
        public MissionType Type { get; private set; }
        public int ChestProbabilityModifier { get; private set; }
        public int UserStartChance { get; private set; }
        public TutorialConstraint TutorialConstraint { get; private set; }
        public CombatConstraint CombatConstraint { get; private set; }
        public ArmyConstraint EnemyConstraint { get; private set; }
        /// <summary>
        /// Territory and SeaRoute, unlike the constructor values, have public setters and stay null
        /// until other code links them to this mission.
        /// </summary>
        public TerritoryDefinition Territory { get; set; }
        public SeaRouteDefinition SeaRoute { get; set; }
        /// <summary>
        /// True exactly when a sea route has been assigned, so a mission linked only to a territory
        /// reports false.
        /// </summary>
        public bool IsSeaCombat { get { return SeaRoute != null; } }
        public Lock VisibilityLock { get; set; }

        /// <summary>
        /// Of its parameters only info is used; id, definition, position and extraInfo are ignored,
        /// and every call builds a new ItemMissionState tied to this definition.
        /// </summary>
        public Calnorex.Commons.Models.Capabilities.IDynamicCapability CreateCapability(int id, ItemDefinition definition,
            TilePosition position, Dictionary<string, object> info, params object[] extraInfo)
        {
            return new ItemMissionState(this, info);
        }
    }
    
    public class MissionType
    {
        /// <summary>
        /// The flag order in each call follows the constructor: broadMain, localMain, defensible,
        /// recoverable, collectable, alwaysAttack. For example, Tower sets only localMain and
        /// defensible, while DungeonCastle sets broadMain, localMain and alwaysAttack.
        /// </summary>
        public static MissionType OneTime = new MissionType("ONE_TIME_MISSION", false, false, false, false, false, false);
        public static MissionType Resource = new MissionType("RESOURCE_MISSION", false, false, false, true, true, false);
        public static MissionType Tower = new MissionType("TOWER_MISSION", false, true, true, false, false, false);
        public static MissionType ImmuneTower = new MissionType("NON_ATTACKABLE_TOWER_MISSION", false, true, false, false, false, false);
        public static MissionType Castle = new MissionType("CASTLE_MISSION", true, true, false, false, false, false);
        public static MissionType ResourceCastle = new MissionType("CASTLE_RESOURCE_MISSION", true, true, false, false, true, false);
        public static MissionType Producer = new MissionType("RESOURCE_PRODUCER_MISSION", false, false, false, true, false, false);
        public static MissionType Reward = new MissionType("REWARD_MISSION", true, true, false, false, false, false);
        public static MissionType Dungeon = new MissionType("DUNGEON_MISSION", false, false, false, false, false, true);
        public static MissionType DungeonCastle = new MissionType("DUNGEON_CASTLE_MISSION", true, true, false, false, false, true);

        /// <summary>
        /// The constructor is private, so the ten static fields above are the only instances, and a
        /// new kind needs a new field there.
        /// </summary>
        private MissionType(string name, bool broadMain, bool localMain, bool defensible, bool recoverable, bool collectable, bool alwaysAttack)
        {
            Name = name;
            BroadMain = broadMain;
            LocalMain = localMain;
            Defensible = defensible;
            Recoverable = recoverable;
            Collectable = collectable;
            AlwaysAttack = alwaysAttack;

            // The register is created lazily here rather than by a field initializer, because the
            // static instances above are constructed before any initializer on a field declared
            // below them would run. Add throws if two instances share a name.
            if (register == null)
                register = new Dictionary<string, MissionType>();
            register.Add(name, this);
        }

        public string Name { get; private set; }
        public bool BroadMain { get; private set; }
        public bool LocalMain { get; private set; }
        public bool Defensible { get; private set; }
        public bool Recoverable { get; private set; }
        public bool Collectable { get; private set; }
        public bool AlwaysAttack { get; private set; }

        private static Dictionary<string, MissionType> register;
        
        /// <summary>
        /// Returns the shared instance for a stored name, so "TOWER_MISSION" gives Tower, while a
        /// null or unknown name gives null instead of throwing.
        /// </summary>
        public static MissionType GetByName(string name)
        {
            if (name == null || !register.ContainsKey(name))
				return null;
			return register[name];
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Matches by reference against each argument in turn, and with no arguments it returns
        /// false.
        /// </summary>
        public bool IsAny(params MissionType[] missionTypes)
        {
            foreach (var missionType in missionTypes)
                if (this == missionType)
                    return true;
            return false;
        }
    }
}
