/*
 * Holds the definition objects that describe a combat: the rules with their win and lose condition
 * groups, the terrain with its per-wave room setup, the room catalogue, continents, default hit
 * animations, attacks and buffs. Most values are set once in constructors and exposed through
 * read-only properties; a few lists are public fields and can be reassigned. A terrain definition
 * can be layered with OverrideWith, where each set value of a newer definition replaces the older
 * one. Its waves definition answers GetWaveView by filling a wave's unset rooms, exits,
 * placeholders and presentation task from terrain-wide defaults, chosen by the wave's position in
 * the sequence. Attack definitions derive flags and averages from their raw values and read
 * CombatViewSettings to pick a status type view.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Settings.Units;
using UnityEngine;


namespace Calnorex.Game.Models.Units.Definitions
{
////////////////////////////////////////////////////////////////////////////////////////////////////
//  CombatRules(+Condition(Group)Definitions)

    public class CombatRuleConditionDefinition
    {
        /// <summary>
        /// Free-form parameters for the condition named by Class; the dictionary is kept as passed,
        /// not copied.
        /// </summary>
        public Dictionary<string, string> Parameters;

        public CombatRuleConditionDefinition(string className, Dictionary<string, string> parameters)
        {
            Class = className;
            Parameters = parameters;
        }

        public string Class { get; private set; }
    }

    /// <summary>
    /// Wraps a list of condition definitions that are kept together as one entry in a rule's win or
    /// lose list.
    /// </summary>
    public class CombatRuleConditionGroupDefinition
    {
        public CombatRuleConditionGroupDefinition(List<CombatRuleConditionDefinition> conditions)
        {
            Conditions = conditions;
        }

        public List<CombatRuleConditionDefinition> Conditions { get; private set; }
    }

    public class CombatRulesDefinition
    {
        /// <summary>
        /// Win and lose conditions are lists of groups, each group holding its own list of
        /// condition definitions.
        /// </summary>
        public List<CombatRuleConditionGroupDefinition> WinConditionDefs;
        public List<CombatRuleConditionGroupDefinition> LoseConditionDefs;

        /// <summary>
        /// All arguments are stored as given, with no null checks or copies, so a caller that later
        /// changes a passed set or list changes this definition too.
        /// </summary>
        public CombatRulesDefinition(string id, string include, int maxSquads, HashSet<string> forbidenTags,
            List<CombatRuleConditionGroupDefinition> winConditionDefs, List<CombatRuleConditionGroupDefinition> loseConditionDefs)
        {
            Id = id;
            Include = include;
            MaxSquads = maxSquads;
            ForbidenTags = forbidenTags;

            WinConditionDefs = winConditionDefs;
            LoseConditionDefs = loseConditionDefs;
        }

        public string Id { get; private set; }
        public string Include { get; private set; }
        public int MaxSquads { get; private set; }
        public HashSet<string> ForbidenTags { get; private set; }
    }

////////////////////////////////////////////////////////////////////////////////////////////////////
//  CombatTerrain(+Wave)Definitions

    public class CombatTerrainWaveDefinition
    {
        /// <summary>
        /// Candidate rooms for this wave; GetWaveView fills this from the terrain-wide lists when
        /// it is null or empty.
        /// </summary>
        public List<CombatRoomDefinition> Rooms;
        public List<CombatRoomDefinition> RoomExits;

        /// <summary>
        /// Left unset here, a presentation task may be supplied later by GetWaveView from the waves
        /// definition.
        /// </summary>
        public string PresentationTask;

        public string UnitsPlaceholders;

        public CombatTerrainWaveDefinition(int index, List<CombatRoomDefinition> rooms, List<CombatRoomDefinition> roomExits, string presentationTask, string unitsPlaceholders)
        {
            Index = index;
            Rooms = rooms;
            RoomExits = roomExits;
            PresentationTask = presentationTask;
            UnitsPlaceholders = unitsPlaceholders;
        }

        /// <summary>
        /// Position of the wave in the sequence; CombatTerrainWavesDefinition uses it as the
        /// dictionary key, and GetWaveView compares it with the wave count to tell first,
        /// last-but-one and last waves apart.
        /// </summary>
        public int Index {
            get;
            private set;
        }

        public bool HasRooms
        {
            get { return Rooms != null && Rooms.Count > 0; }
        }

        public bool HasRoomExits
        {
            get { return RoomExits != null && RoomExits.Count > 0; }
        }

        /// <summary>
        /// Returns an entry of Rooms at the index given by RandomUtils.Default.Range(0,
        /// Rooms.Count), or null when the list is null or empty, so callers must handle a wave
        /// without rooms.
        /// </summary>
        public CombatRoomDefinition GetRoom()
        {
          if (HasRooms) {
            return Rooms[RandomUtils.Default.Range(0, Rooms.Count)];
          }
          return null;
        }

        /// <summary>
        /// Same random pick as GetRoom but over RoomExits; the last wave normally gets no exits
        /// from GetWaveView, so this returns null there unless the wave set its own.
        /// </summary>
        public CombatRoomDefinition GetRoomExit()
        {
          if (HasRoomExits) {
            return RoomExits[RandomUtils.Default.Range(0, RoomExits.Count)];
          }
          return null;
        }
    }

    /// <summary>
    /// Terrain-wide wave defaults: general rooms and exits, separate lists for the last-but-one
    /// wave and for the final boss wave, plus placeholder and presentation task strings for normal
    /// and boss waves.
    /// </summary>
    public class CombatTerrainWavesDefinition
    {
        public CombatTerrainWavesDefinition(string unitsPlaceholders, string bossUnitsPlaceholders,
                                            string roomPresentationTask, string bossRoomPresentationTask,
                                            List<CombatRoomDefinition> rooms, List<CombatRoomDefinition> roomExits,
                                            List<CombatRoomDefinition> lastRooms, List<CombatRoomDefinition> lastRoomExits,
                                            List<CombatRoomDefinition> bossRooms)
        {
            UnitsPlaceholders = unitsPlaceholders;
            BossUnitsPlaceholders = bossUnitsPlaceholders;
            RoomPresentationTask = roomPresentationTask;
            BossRoomPresentationTask = bossRoomPresentationTask;
            Rooms = rooms;
            RoomExits = roomExits;
            LastRooms = lastRooms;
            LastRoomExits = lastRoomExits;
            BossRooms = bossRooms;
            // Starts with no explicit waves; AddWave fills this dictionary after construction.
            Waves = new Dictionary<int, CombatTerrainWaveDefinition>();

            // A constructed instance counts as real data even if every argument is null; only
            // Empty() marks an instance as empty.
            IsEmpty = false;
        }

        public string UnitsPlaceholders { get; private set; }
        public string BossUnitsPlaceholders { get; private set; }

        public string RoomPresentationTask { get; private set; }
        public string BossRoomPresentationTask { get; private set; }

        public List<CombatRoomDefinition> Rooms { get; private set; }
        public List<CombatRoomDefinition> RoomExits { get; private set; }

        public List<CombatRoomDefinition> LastRooms { get; private set; }
        public List<CombatRoomDefinition> LastRoomExits { get; private set; }

        public List<CombatRoomDefinition> BossRooms { get; private set; }

        public bool HasRooms
        {
            get { return Rooms != null && Rooms.Count > 0; }
        }

        public bool HasRoomExits
        {
            get { return RoomExits != null && RoomExits.Count > 0; }
        }

        public Dictionary<int, CombatTerrainWaveDefinition> Waves { get; private set; }

        /// <summary>
        /// Checked by CombatTerrainDefinition.OverrideWith to decide whether a newer definition
        /// brings its own waves.
        /// </summary>
        public bool IsEmpty { get; private set; }

        /// <summary>
        /// Keyed by the wave's Index; a second wave with the same index makes Dictionary.Add throw
        /// an ArgumentException.
        /// </summary>
        public void AddWave(CombatTerrainWaveDefinition wave)
        {
            Waves.Add(wave.Index, wave);
        }

        /// <summary>
        /// Builds an instance with every list and string null but a non-null, empty Waves
        /// dictionary, flagged IsEmpty so overriding skips it.
        /// </summary>
        public static CombatTerrainWavesDefinition Empty()
        {
            var empty = new CombatTerrainWavesDefinition(null, null, null, null, null, null, null, null, null);
            empty.IsEmpty = true;
            return empty;
        }

        /// <summary>
        /// Starts from the wave stored under index, or a fresh wave with nothing set, then fills
        /// only the parts still unset. With wavesCount 5, index 0 takes Rooms and RoomExits and
        /// keeps its own presentation task, index 3 takes LastRooms and LastRoomExits, and index 4
        /// takes BossRooms, no exits, and the boss placeholders and boss presentation task. When
        /// the wave came from Waves, these assignments are written into that stored instance, so
        /// later calls find them already set.
        /// </summary>
        public CombatTerrainWaveDefinition GetWaveView(int index, int wavesCount)
        {
            CombatTerrainWaveDefinition waveDef = null;

            if (Waves.ContainsKey(index))
            {
                waveDef = Waves[index];
            }
            else
            {
                waveDef = new CombatTerrainWaveDefinition(index, null, null, null, null);
            }

            // With wavesCount 1, index 0 is both first and last; with wavesCount 2, index 0 is
            // both first and last-but-one, so the checks below can match more than one position.
            var isFirst = index == 0;
            var isLast = index == wavesCount-1;
            var isLastButOne = index == wavesCount-2;

            // The fallback is gated on the general Rooms list only, so the last or last-but-one
            // wave can be given a null or empty BossRooms or LastRooms list and then still has no
            // rooms.
            if (!waveDef.HasRooms && HasRooms)
            {
              if (isLast) {
                waveDef.Rooms = BossRooms;
              } else if (isLastButOne) {
                waveDef.Rooms = LastRooms;
              } else {
                waveDef.Rooms = Rooms;
              }
            }

            // The last wave never receives default exits; only a wave that defined its own
            // RoomExits keeps exits there.
            if (!waveDef.HasRoomExits && HasRoomExits && !isLast)
            {
              if (isLastButOne) {
                waveDef.RoomExits = LastRoomExits;
              } else {
                waveDef.RoomExits = RoomExits;
              }
            }

            if (string.IsNullOrEmpty(waveDef.UnitsPlaceholders))
            {
                waveDef.UnitsPlaceholders = isLast ? BossUnitsPlaceholders : UnitsPlaceholders;
            }

            // The first wave keeps an empty presentation task; later waves fall back to the boss
            // or normal room presentation task depending on whether they are last.
            if (string.IsNullOrEmpty(waveDef.PresentationTask))
            {
              if (!isFirst)
              {
                waveDef.PresentationTask = isLast ? BossRoomPresentationTask : RoomPresentationTask;
              }
            }

            return waveDef;
        }
    }

    /// <summary>
    /// Terrain and mission setup for a combat: codes, prefab, objective, the scripted task names
    /// for walking in and out, presenting waves and victory, the sound and music names, and the
    /// waves definition.
    /// </summary>
    public class CombatTerrainDefinition
    {
        /// <summary>
        /// Strings are held in private fields so OverrideWith can replace them by reference while
        /// callers only get read access.
        /// </summary>
        private string missionType;
        private string prefabPath;
        private string objective;
        private string centerNode;
        private string walkInTask;
        private string walkOutTask;
        private string wavePresentationTask;
        private string presentBattlefieldTask;
        private string preVictoryTask;
        private string victoryTask;
        private string music;
        private string ambienceSound;
        private string victorySound;
        private string defeatSound;
        private string criticalHitSound;
        private string hitSound;

        /// <summary>
        /// Codes and PresentBattlefield are nullable so that null can mean "not set", which
        /// OverrideWith uses to keep an earlier value.
        /// </summary>
        public CombatTerrainDefinition(int? continentCode, int? terrainCode, int? missionCode, string missionType, string prefabPath,
                                       string objective, string centerNode, bool? presentBattlefield,
                                       string walkInTask, string walkOutTask, string wavePresentationTask, string presentBattlefieldTask,
                                       string preVictoryTask, string victoryTask,
                                       string music, string ambienceSound, string victorySound, string defeatSound,
                                       string criticalHitSound, string hitSound,
                                       CombatTerrainWavesDefinition wavesDef)
        {
            ContinentCode = continentCode;
            TerrainCode = terrainCode;
            MissionCode = missionCode;

            this.missionType = missionType;
            this.prefabPath = prefabPath;
            this.objective = objective;
            this.centerNode = centerNode;
            PresentBattlefield = presentBattlefield;

            this.walkInTask = walkInTask;
            this.walkOutTask = walkOutTask;
            this.wavePresentationTask = wavePresentationTask;
            this.presentBattlefieldTask = presentBattlefieldTask;
            this.preVictoryTask = preVictoryTask;
            this.victoryTask = victoryTask;

            this.music = music;
            this.ambienceSound = ambienceSound;
            this.victorySound = victorySound;
            this.defeatSound = defeatSound;
            this.criticalHitSound = criticalHitSound;
            this.hitSound = hitSound;

            WavesDef = wavesDef;
        }

        public int? ContinentCode { get; private set; }

        public int? TerrainCode { get; private set; }

        public int? MissionCode { get; private set; }

        public string MissionType { get { return missionType; } }

        public string PrefabPath { get { return prefabPath; } }

        public string Objective { get { return objective; } }

        public string CenterNode { get { return centerNode; } }

        public bool? PresentBattlefield { get; private set; }

        public string WalkInTask { get { return walkInTask; } }

        public string WalkOutTask { get { return walkOutTask; } }

        public string WavePresentationTask { get { return wavePresentationTask; } }

        public string PresentBattlefieldTask { get { return presentBattlefieldTask; } }

        public string PreVictoryTask { get { return preVictoryTask; } }

        public string VictoryTask { get { return victoryTask; } }

        public string Music { get { return music; } }

        public string AmbienceSound { get { return ambienceSound; } }

        public string VictorySound { get { return victorySound; } }

        public string DefeatSound { get { return defeatSound; } }

        public string CriticalHitSound { get { return criticalHitSound; } }

        public string HitSound { get { return hitSound; } }

        public CombatTerrainWavesDefinition WavesDef { get; private set; }

        /// <summary>
        /// True only when a prefab path is set; a definition built by Empty() has none until a
        /// layer supplies one.
        /// </summary>
        public bool HasBasicTerrain
        {
            get { return !string.IsNullOrEmpty(PrefabPath); }
        }

        /// <summary>
        /// Produces a definition with every value unset and an empty waves definition, suitable as
        /// the base layer for OverrideWith.
        /// </summary>
        public static CombatTerrainDefinition Empty()
        {
            return new CombatTerrainDefinition(null, null, null, null, null, null, null, null, null, null, null,
                                               null, null, null, null, null, null, null, null, null, CombatTerrainWavesDefinition.Empty());
        }

        /// <summary>
        /// Mutates this instance and returns it, so calls can be chained across several layers in
        /// order, each later one winning. Nullable values are replaced only when newDef has them
        /// set and strings only when non-empty; for example, a PrefabPath of "A" stays "A" when
        /// newDef's is empty, so a layer cannot clear a value back to empty.
        /// </summary>
        public CombatTerrainDefinition OverrideWith(CombatTerrainDefinition newDef)
        {
            if (newDef.ContinentCode != null)
            {
                ContinentCode = newDef.ContinentCode;
            }

            if (newDef.TerrainCode != null)
            {
                TerrainCode = newDef.TerrainCode;
            }

            if (newDef.MissionCode != null)
            {
                MissionCode = newDef.MissionCode;
            }

            OverrideString(ref missionType, newDef.MissionType);
            OverrideString(ref prefabPath, newDef.PrefabPath);
            OverrideString(ref objective, newDef.Objective);
            OverrideString(ref centerNode, newDef.CenterNode);

            if (newDef.PresentBattlefield != null)
            {
                PresentBattlefield = newDef.PresentBattlefield;
            }

            OverrideString(ref walkInTask, newDef.WalkInTask);
            OverrideString(ref walkOutTask, newDef.WalkOutTask);
            OverrideString(ref wavePresentationTask, newDef.WavePresentationTask);
            OverrideString(ref presentBattlefieldTask, newDef.PresentBattlefieldTask);
            OverrideString(ref preVictoryTask, newDef.PreVictoryTask);
            OverrideString(ref victoryTask, newDef.VictoryTask);

            OverrideString(ref music, newDef.Music);
            OverrideString(ref ambienceSound, newDef.AmbienceSound);
            OverrideString(ref victorySound, newDef.VictorySound);
            OverrideString(ref defeatSound, newDef.DefeatSound);
            OverrideString(ref criticalHitSound, newDef.CriticalHitSound);
            OverrideString(ref hitSound, newDef.HitSound);

            // The waves definition is replaced as a whole, not merged wave by wave, whenever the
            // newer layer has a non-empty one.
            if (!newDef.WavesDef.IsEmpty)
            {
                WavesDef = newDef.WavesDef;
            }

            return this;
        }

        /// <summary>
        /// Writes b into the referenced field only when b is neither null nor empty.
        /// </summary>
        private void OverrideString(ref string a, string b)
        {
            if (!string.IsNullOrEmpty(b))
            {
                a = b;
            }
        }
    }

////////////////////////////////////////////////////////////////////////////////////////////////////
//  CombatRooms(+Room)Definitions

    public class CombatRoomDefinition
    {
        /// <summary>
        /// Position and Size are Unity Vector3 values, copied into the properties as structs.
        /// </summary>
        public CombatRoomDefinition(string id, string prefabPath, Vector3 position, Vector3 size)
        {
            Id = id;
            PrefabPath = prefabPath;
            Position = position;
            Size = size;
        }

        public string Id { get; private set; }
        public string PrefabPath { get; private set; }
        public Vector3 Position { get; private set; }
        public Vector3 Size { get; private set; }
    }

    /// <summary>
    /// Catalogue of room definitions by id, with a shared prefab folder path and default position
    /// and size.
    /// </summary>
    public class CombatRoomsDefinition
    {
        private Dictionary<string, CombatRoomDefinition> roomsDef;

        /// <summary>
        /// Rooms sharing an id do not throw here: the indexer assignment keeps the last one in list
        /// order.
        /// </summary>
        public CombatRoomsDefinition(string prefabsPath, Vector3 defaultPosition, Vector3 defaultSize, List<CombatRoomDefinition> rooms)
        {
            PrefabsPath = prefabsPath;
            DefaultPosition = defaultPosition;
            DefaultSize = defaultSize;
            roomsDef = new Dictionary<string, CombatRoomDefinition>();
            foreach(var room in rooms)
            {
                roomsDef[room.Id] = room;
            }
        }

        public string PrefabsPath { get; private set; }
        public Vector3 DefaultPosition { get; private set; }
        public Vector3 DefaultSize { get; private set; }

        /// <summary>
        /// Returns null for an unknown id instead of throwing; a null id makes
        /// Dictionary.TryGetValue throw an ArgumentNullException.
        /// </summary>
        public CombatRoomDefinition GetRoomDefinition(string id)
        {
            CombatRoomDefinition room = null;
            roomsDef.TryGetValue(id, out room);
            return room;
        }
    }

////////////////////////////////////////////////////////////////////////////////////////////////////
//  CombatContinents(+Continent)Definitions

    public class CombatContinentDefinition
    {
        public CombatContinentDefinition(int continentCode, int unitCode, string iconName, string lockedIconName)
        {
            ContinentCode = continentCode;
            UnitCode = unitCode;
            IconName = iconName;
            LockedIconName = lockedIconName;
        }

        public int ContinentCode { get; private set; }

        public int UnitCode { get; private set; }

        public string IconName { get; private set; }

        public string LockedIconName { get; private set; }
    
        /// <summary>
        /// False for a null or empty IconName.
        /// </summary>
        public bool HasIconName
        {
            get { return !string.IsNullOrEmpty(IconName); }
        }
    }

    /// <summary>
    /// Continent entries kept in the given order, plus an icon name shared as the default for
    /// locked continents.
    /// </summary>
    public class CombatContinentsDefinition
    {
        private List<CombatContinentDefinition> continentsDef;

        public CombatContinentsDefinition(string defaultLockedIconName, List<CombatContinentDefinition> continents)
        {
            DefaultLockedIconName = defaultLockedIconName;
            continentsDef = continents;
        }

        public string DefaultLockedIconName { get; private set; }

        public int ContinentsCount
        {
            get { return continentsDef.Count; }
        }

        /// <summary>
        /// A mission without a continent code is looked up as continent 0, since GetValueOrDefault
        /// turns null into 0.
        /// </summary>
        public CombatContinentDefinition GetContinentViewDefinition(MissionData missionData)
        {
            return GetContinentViewDefinition(missionData.ContinentCode.GetValueOrDefault());
        }

        /// <summary>
        /// Linear scan in list order; the first entry with a matching code wins and null is
        /// returned when none matches.
        /// </summary>
        public CombatContinentDefinition GetContinentViewDefinition(int continentCode)
        {
            foreach(var c in continentsDef)
            {
                if (c.ContinentCode == continentCode) {
                    return c;
                }
            }
            return null;
        }
    }

////////////////////////////////////////////////////////////////////////////////////////////////////
//  CombatAnimations(+Unit)Definitions

    public class CombatAnimationsDefinition
    {
        public CombatAnimationsDefinition(string defaultGetHitAnimation, string defaultDeathAnimation)
        {
            DefaultGetHitAnimation = defaultGetHitAnimation;
            DefaultDeathAnimation = defaultDeathAnimation;
        }

        public string DefaultGetHitAnimation { get; private set; }

        public string DefaultDeathAnimation { get; private set; }

        /// <summary>
        /// Picks the death animation for a lethal hit and the get-hit animation otherwise.
        /// </summary>
        public string GetDefaultGetHitAnimation(bool lethal)
        {
            return lethal ? DefaultDeathAnimation : DefaultGetHitAnimation;
        }
    }

    /// <summary>
    /// Combat values of one attack or skill: damage range, damage types, targeting, critical and
    /// precision values, SP, cooldown, priority, chance, applied statuses, modifiers and its view
    /// definition.
    /// </summary>
    public class AttackDefinition
    {
        /// <summary>
        /// Name of the base attack; IsBase compares Name with this value.
        /// </summary>
        public static string BASE_ATTACK_NAME = "base";

        public AttackDefinition(int sourceCode, string name, HashSet<DamageType> damageTypes, AttackType attackType, TargetType targetType,
                                int? targetsCount, int? minDamage, int? maxDamage, float criticalChance, float criticalMultiplier,
                                float precision,  int sp, int cooldown, int priority, float chance, List<StatusDefinition> statuses,
                                List<DamageModifier> unitModifiers, List<DamageModifier> statusModifiers, string attackClass,
                                AttackViewDefinition attackViewDefinition, SkillType skillType)
        {
            SourceCode = sourceCode;
            Name = name;
            DamageTypes = damageTypes;
            AttackType = attackType;
            TargetType = targetType;
            // A missing targets count becomes 1, so TargetsCount is never null; damage bounds stay
            // nullable so HasDamage can tell whether the attack deals damage.
            TargetsCount = targetsCount == null ? 1 : targetsCount.Value;
            MinDamage = minDamage;
            MaxDamage = maxDamage;
            CriticalChance = criticalChance;
            CriticalMultiplier = criticalMultiplier;
            Precision =  precision;
            Sp = sp;
            Cooldown = cooldown;
            Priority = priority;
            Chance = chance;
            Statuses = statuses;
            UnitModifiers = unitModifiers;
            StatusModifiers = statusModifiers;
            AttackClass = attackClass;
            View = attackViewDefinition;
            SkillType = skillType;
        }

        public int SourceCode { get; private set; }
        public string Name { get; private set; }
        public HashSet<DamageType> DamageTypes { get; private set; }
        public AttackType AttackType { get; private set; }
        public TargetType TargetType { get; private set; }
        public int TargetsCount { get; private set; }

        public int? MinDamage { get; private set; }
        public int? MaxDamage { get; private set; }
        public float CriticalChance { get; private set; }
        public float CriticalMultiplier { get; private set; }
        public float Precision { get; private set; }
        public int Sp { get; private set; }
        public int Cooldown { get; private set; }
        public int Priority { get; private set; }
        public float Chance { get; private set; }
        public List<StatusDefinition> Statuses { get; private set; }
        public List<DamageModifier> UnitModifiers { get; private set; }
        public List<DamageModifier> StatusModifiers { get; private set; }
        public string AttackClass { get; private set; }
        public AttackViewDefinition View { get; private set; }
        /// <summary>
        /// Forwards to View, so reading it needs a view definition to have been passed in.
        /// </summary>
        public string Task { get { return View.Task; } }
        public SkillType SkillType { get; private set; }

        /// <summary>
        /// Attacks aimed at allies or at the user count as buffs; all other target types do not.
        /// </summary>
        public bool IsBuff
        {
            get { return TargetType == TargetType.Ally || TargetType == TargetType.Self; }
        }

        /// <summary>
        /// Both bounds must be set; an attack with only one of them counts as dealing no damage.
        /// </summary>
        public bool HasDamage
        {
            get { return MinDamage != null && MaxDamage != null; }
        }

        /// <summary>
        /// An empty set counts as having no types, and so does a set holding only DamageType.None;
        /// a set of None and another type counts as having types.
        /// </summary>
        public bool HasDamageTypes
        {
            get { return DamageTypes != null && DamageTypes.Count > 0 && (DamageTypes.Count > 1 || DamageTypes.First() != DamageType.None); }
        }

        public bool HasUnitModifiers
        {
            get { return UnitModifiers != null && UnitModifiers.Count > 0; }
        }

        public bool HasStatusModifiers
        {
            get { return StatusModifiers != null && StatusModifiers.Count > 0; }
        }

        public bool HasStatuses
        {
            get { return Statuses != null && Statuses.Count > 0; }
        }

        public bool IsBase
        {
            get { return Name == BASE_ATTACK_NAME; }
        }

        /// <summary>
        /// Only a negative Sp counts as a cost; zero and positive values return false.
        /// </summary>
        public bool HasSpCost
        {
            get { return Sp < 0; }
        }

        public int GetMinDamage()
        {
            return MinDamage == null ? 0 : MinDamage.Value;
        }

        public int GetMaxDamage()
        {
            return MaxDamage == null ? 0 : MaxDamage.Value;
        }

        /// <summary>
        /// Midpoint of the bounds with unset ones read as 0; for min 3 and max 8 this gives 3 + 5 /
        /// 2 = 5.5, and with no damage set it gives 0.
        /// </summary>
        public float GetAverageDamage()
        {
            var min = GetMinDamage();
            var max = GetMaxDamage();
            return min + (max - min)/2f;
        }

        /// <summary>
        /// Looks first at the attack's own damage types, then at the types of each applied status,
        /// returning true on the first match.
        /// </summary>
        public bool HasDamageType(DamageType targetType)
        {
            foreach(var type in DamageTypes)
            {
                if (type == targetType) {
                    return true;
                }
            }
            if(Statuses != null) {
                foreach(var status in Statuses)
                {
                    foreach(var type in status.DamageTypes)
                    {
                        if (type == targetType) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Union of the damage types of statuses whose HasDamageTypes is true; duplicates across
        /// statuses collapse because the result is a set.
        /// </summary>
        public HashSet<DamageType> GetStatusesDamageTypes()
        {
            var types = new HashSet<DamageType>();
            foreach(var status in Statuses)
            {
                if (status.HasDamageTypes) {
                    types.UnionWith(status.DamageTypes);
                }
            }
            return types;
        }

        /// <summary>
        /// Fetched from SettingsModel on every access rather than cached in the definition.
        /// </summary>
        private CombatViewSettings combatViewSettings
        {
            get { return SettingsModel.Instance.GetSettings<CombatViewSettings>(); }
        }

        /// <summary>
        /// One distinct status damage type maps to that type's view, several map to the "multiple"
        /// entry, and no statuses or no typed statuses map to the "none" entry.
        /// </summary>
        public StatusTypeViewDefinition GetStatusType()
        {
            if(HasStatuses) {
                var types = GetStatusesDamageTypes();
                if(types.Count > 0) {
                    if(types.Count == 1) {
                        return combatViewSettings.GetStatusType(types.First());
                    }
                    return combatViewSettings.GetStatusType("multiple");
                }
            }
            return combatViewSettings.GetStatusType("none");
        }
    }

    /// <summary>
    /// Presentation data for an attack: task name, icon, sound id, distance modifier, special name
    /// and per-status views keyed by status class.
    /// </summary>
    public class AttackViewDefinition
    {
        public AttackViewDefinition(string name, string task, string icon, bool lookAtTarget, string special, string soundId,
                                    float distanceMod, Dictionary<string, StatusViewDefinition> statuses)
        {
            Name = name;
            Task = task;
            Icon = icon;
            LookAtTarget = lookAtTarget;
            Special = special;
            SoundId = soundId;
            DistanceMod = distanceMod;
            Statuses = statuses;
        }

        public string Name { get; private set; }
        public string Task { get; private set; }
        public string Icon { get; private set; }
        public bool LookAtTarget { get; private set; }
        public string Special { get; private set; }
        public string SoundId { get; private set; }
        public float DistanceMod { get; private set; }
        public Dictionary<string, StatusViewDefinition> Statuses { get; private set; }

        public bool HasIcon
        {
            get { return !string.IsNullOrEmpty(Icon); }
        }

        public bool HasSpecial
        {
            get { return !string.IsNullOrEmpty(Special); }
        }

        /// <summary>
        /// Null or empty class names return false; otherwise the lookup uses the lowercased class
        /// name as the key.
        /// </summary>
        public bool HasStatusView(string statusClass)
        {
            if (string.IsNullOrEmpty(statusClass)) {
                return false;
            }
            return Statuses.ContainsKey(statusClass.ToLower());
        }

        /// <summary>
        /// Returns null when HasStatusView is false, so callers can test for a view and read it in
        /// one call.
        /// </summary>
        public StatusViewDefinition GetStatusView(string name, string statusClass)
        {
            if (HasStatusView(statusClass))
            {
                return Statuses[statusClass.ToLower()];
            }
            return null;
        }
    }

    /// <summary>
    /// Stat changes a buff applies: flat damage bonuses, critical, precision and evasion shifts,
    /// damage multipliers, buff type tags, resistances and per-damage-type modifiers.
    /// </summary>
    public class BuffDefinition
    {
        public BuffDefinition(int minDamageBonus, int maxDamageBonus, float criticalBonus, float criticalWeakness,
                              float precisionBonus, float evasionBonus, float damageMultiplier, float damageWeaknessMultiplier,
                              HashSet<string> buffTypes, ResistancesDefinition resistances, Dictionary<DamageType, DamageModifier> damageModifiers)
        {
            MinDamageBonus = minDamageBonus;
            MaxDamageBonus = maxDamageBonus;
            CriticalBonus = criticalBonus;
            CriticalWeakness = criticalWeakness;
            PrecisionBonus = precisionBonus;
            EvasionBonus = evasionBonus;
            DamageMultiplier = damageMultiplier;
            DamageWeaknessMultiplier = damageWeaknessMultiplier;
            BuffTypes = buffTypes;
            Resistances = resistances;
            DamageModifiers = damageModifiers;
        }

        public int MinDamageBonus { get; private set; }
        public int MaxDamageBonus { get; private set; }
        public float CriticalBonus { get; private set; }
        public float CriticalWeakness { get; private set; }
        public float PrecisionBonus { get; private set; }
        public float EvasionBonus { get; private set; }
        public float DamageMultiplier { get; private set; }
        public float DamageWeaknessMultiplier { get; private set; }
        public HashSet<string> BuffTypes { get; private set; }
        public ResistancesDefinition Resistances { get; private set; }
        public Dictionary<DamageType, DamageModifier> DamageModifiers { get; private set; }

        //Static methods
        //**************

        public static BuffDefinition Empty()
        {
            // Zero bonuses with both multipliers at 1.0 and empty collections, so applying it
            // through addition and multiplication leaves values unchanged; each call returns new
            // collections.
            return new BuffDefinition(0, 0, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 1.0f, new HashSet<string>(),
                                      ResistancesDefinition.Empty(), new Dictionary<DamageType, DamageModifier>());
        }
    }
}
