/*
 * Converts between CLR and game model objects and the JSONObject, JSONArray and JSONValue tree, in
 * both directions. GetJSONValue and the two Map overloads recurse through loosely typed data:
 * primitives, dictionaries and enumerables on the way out, and nested Dictionary and List values
 * on the way back. The typed helpers GetJSONArray, MapList, GetJSONObject and MapDictionary take a
 * per-element delegate, and the model-specific methods below build on them. The generic converters
 * and the tile position pair return null for null input, while the other model methods dereference
 * their argument directly.
 */
namespace Calnorex.Commons.Utils.Json {

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Calnorex.Commons.Contexts;
    using Calnorex.Commons.Models.Gaming;
    using Calnorex.Commons.Models.Grids;
    using Calnorex.Commons.Tracking;
    using Calnorex.Commons.Utils.Collections;

    using Calnorex.Game.Models.Armies;
    using Calnorex.Game.Models.Combat.Events;
    using Calnorex.Game.Models.Rankings;
    using Calnorex.Game.Models.Units;
    using Calnorex.Game.Models.Tournaments;
    using Calnorex.Game.Models.Arena;
    
    public class JSONHelper {

        /// <summary>
        /// Each key is stored under its ToString() text and each value goes through GetJSONValue,
        /// so nested dictionaries and lists are converted recursively.
        /// </summary>
        public static JSONObject GetJSON(IDictionary dictionary) {
            if (dictionary == null) {
                return null;
            }
            JSONObject json = new JSONObject();
            foreach (DictionaryEntry entry in dictionary) {
                json.Add(entry.Key.ToString(), GetJSONValue(entry.Value));
            }
            return json;
        }

        /// <summary>
        /// Writes one member per key yielded by the bag's enumerator, with GetQuantity(key) as its
        /// value, so a bag holding three of "sword" gives {"sword":3}.
        /// </summary>
        public static JSONObject GetJSON<T>(Bag<T> bag) {
            if (bag == null) {
                return null;
            }
            JSONObject json = new JSONObject();
            foreach (T key in bag) {
                json.Add(key.ToString(), bag.GetQuantity(key));
            }
            return json;
        }

        /// <summary>
        /// The order of the checks matters: a string is also IEnumerable, and an IDictionary is
        /// also IEnumerable, so both must be tested before the generic enumerable branch, or a
        /// string would be walked as chars and a dictionary as entries. Each return relies on
        /// implicit conversions from bool, double, long, string, JSONObject and JSONArray to
        /// JSONValue.
        /// </summary>
        public static JSONValue GetJSONValue(object obj) {
            if (obj == null) {
                return new JSONValue(JSONValueType.Null);

            } else if (obj is Boolean) {
                return (Boolean)obj;

            } else if (obj is System.Single || obj is System.Double) {
                // Float and double are both widened to double; a float such as 0.1f keeps its
                // binary error after widening.
                return (System.Convert.ToDouble(obj));

            } else if (obj is Int16 || obj is Int32 || obj is Int64) {
                // Only 16, 32 and 64 bit signed integers are accepted and all become long; byte,
                // unsigned types, decimal and char fall through to the exception.
                return (System.Convert.ToInt64(obj));

            } else if (obj is String) {
                return (String)obj;

            } else if (obj is IDictionary) {
                IDictionary dictionary = (IDictionary)obj;
                JSONObject json = new JSONObject();
                foreach (DictionaryEntry entry in dictionary) {
                    json.Add(entry.Key.ToString(), GetJSONValue(entry.Value));
                }
                return (json);

            } else if (obj is IEnumerable) {
                IEnumerable array = (IEnumerable)obj;
                JSONArray json = new JSONArray();
                foreach (object value in array) {
                    json.Add(GetJSONValue(value));
                }
                return (json);

            } else {
                // The message carries both the runtime type and the value so the failing element
                // can be found in nested data.
                throw new System.Exception("Type " + obj.GetType() + " from value " + obj + " cannot be mapped to JSON");
            }
        }

        /// <summary>
        /// The result holds nested Dictionary&lt;string, object&gt; and List&lt;object&gt; values,
        /// with the primitive leaves produced by Map(JSONValue).
        /// </summary>
        public static Dictionary<string, object> Parse(string jsonString) {
            JSONObject json = JSONObject.Parse(jsonString);
            return Map(json);
        }

        public static Dictionary<string, object> Map(JSONObject json) {
            if (json == null) {
                return null;
            }
            Dictionary<string, object> map = new Dictionary<string, object>();
            foreach (KeyValuePair<string, JSONValue> entry in json) {
                // Dictionary.Add throws if the same key arrives twice.
                map.Add(entry.Key, Map(entry.Value));
            }
            return map;
        }

        /// <summary>
        /// An explicit JSON null and a null reference both map to null, so callers cannot tell them
        /// apart.
        /// </summary>
        public static object Map(JSONValue jsonValue) {
            if (jsonValue == null) {
                return null;
            }
            switch (jsonValue.Type) {
                case JSONValueType.Array:
                    List<object> valueList = new List<object>();
                    foreach (JSONValue value in jsonValue.Array) {
                        valueList.Add(Map(value));
                    }
                    return (valueList);

                case JSONValueType.Boolean:
                    return jsonValue.Boolean;

                case JSONValueType.Float:
                    return jsonValue.Float;

                case JSONValueType.Integer:
                    return jsonValue.Integer;

                case JSONValueType.Null:
                    return null;

                case JSONValueType.Object:
                    // Objects nested inside arrays or objects recurse through Map(JSONObject),
                    // giving Dictionary<string, object> at every depth.
                    return Map(jsonValue.Obj);

                case JSONValueType.String:
                    return jsonValue.Str;

                default:
                    throw new Exception("JSON type " + jsonValue.Type + " unknown");
            }
        }

        /// <summary>
        /// Keeps list order, and the delegate decides how each element becomes a JSONValue.
        /// </summary>
        public static JSONArray GetJSONArray<T>(IList<T> list, Func<T, JSONValue> getJson) {
            if (list == null) {
                return null;
            }
            JSONArray json = new JSONArray();
            foreach (T value in list) {
                json.Add(getJson(value));
            }
            return json;
        }

        /// <summary>
        /// Reverse of GetJSONArray: each element is turned into T by the delegate, in array order.
        /// </summary>
        public static IList<T> MapList<T>(JSONArray json, Func<JSONValue, T> map) {
            if (json == null) {
                return null;
            }
            IList<T> list = new List<T>();
            foreach (JSONValue value in json) {
                list.Add(map(value));
            }
            return list;
        }

        /// <summary>
        /// Keys must be turned into strings by the caller; two keys producing the same string are
        /// passed to JSONObject.Add as they come.
        /// </summary>
        public static JSONObject GetJSONObject<K, V>(IDictionary<K, V> dictionary, Func<K, string> getKeyString, Func<V, JSONValue> getValueJson) {
            if (dictionary == null) {
                return null;
            }
            JSONObject json = new JSONObject();
            foreach (KeyValuePair<K, V> entry in dictionary) {
                json.Add(getKeyString(entry.Key), getValueJson(entry.Value));
            }
            return json;
        }

        /// <summary>
        /// mapKey can collide, for example two strings mapping to the same enum value, and
        /// Dictionary.Add then throws.
        /// </summary>
        public static Dictionary<K, V> MapDictionary<K, V>(JSONObject json, Func<string, K> mapKey, Func<JSONValue, V> mapValue) {
            if (json == null) {
                return null;
            }
            Dictionary<K, V> dictionary = new Dictionary<K, V>();
            foreach (KeyValuePair<string, JSONValue> entry in json) {
                dictionary.Add(mapKey(entry.Key), mapValue(entry.Value));
            }
            return dictionary;
        }

        // Operation flags
        public static JSONValue GetJSON(OperationFlag flag) {
            // Flags travel as their Name, and MapFlag reverses this with OperationFlag.GetByName,
            // so a round trip needs names that resolve back to a flag.
            return new JSONValue(flag.Name);
        }

        public static JSONArray GetJSON(IList<OperationFlag> flags) {
            // The method group resolves to the single-flag overload above.
            return GetJSONArray(flags, GetJSON);
        }

        public static OperationFlag MapFlag(JSONValue json) {
            return OperationFlag.GetByName(json.Str);
        }

        public static IList<OperationFlag> MapFlags(JSONArray json) {
            return MapList(json, MapFlag);
        }

        // TilePosition
        public static JSONObject GetJSON(TilePosition position) {
            if (position == null) {
                return null;
            }
            JSONObject json = new JSONObject();
            json.Add("x", position.x);
            json.Add("y", position.y);
            json.Add("z", position.z);
            json.Add("gridCode", position.gridCode);
            // The orientation is written as its Code and read back in MapTilePosition through
            // Orientation.GetByCode.
            json.Add("orientation", position.orientation.Code);
            return json;
        }

        public static TilePosition MapTilePosition(JSONObject json) {
            if (json == null) {
                return null;
            }
            int x = json.GetInteger("x");
            int y = json.GetInteger("y");
            int z = json.GetInteger("z");
            Orientation orientation = Orientation.GetByCode(json.GetString("orientation"));
            int gridCode = json.GetInteger("gridCode");
            // The constructor takes orientation before gridCode, unlike the order of the JSON
            // keys.
            return new TilePosition(x, y, z, orientation, gridCode);
        }

        // Tracking data

        public static JSONObject GetJSON(TrackingData trackingData) {
            // Short keys keep the payload small; "co" is written only when Country is set, while
            // the other four are always written.
            JSONObject json = new JSONObject();
            json.Add("c", trackingData.Channel);
            json.Add("t", trackingData.Tag);
            json.Add("r", trackingData.Referrer);
            json.Add("p", trackingData.Platform);
            if (trackingData.Country != null) {
                json.Add("co", trackingData.Country);
            }
            return json;
        }

        /// <summary>
        /// Reads the same short keys that GetJSON(TrackingData) writes, including "co".
        /// </summary>
        public static TrackingData MapTrackingData(JSONObject json) {
            string channel = json.GetString("c");
            string tag = json.GetString("t");
            string refferer = json.GetString("r");
            string platform = json.GetString("p");
            string country = json.GetString("co");
            return new TrackingData(channel, tag, refferer, platform, country);
        }

        // Battle Units

        public static JSONArray GetJSON(UserArmy army) {
            // A user army is stored as a bare array of unit codes, with no levels or ids.
            JSONArray unitsCodes = new JSONArray();
            foreach (UserUnit u in army.Units) {
                unitsCodes.Add(u.Code);
            }
            return unitsCodes;
        }

        public static UserArmy MapUserArmy(JSONArray json) {
            UserArmy army = new UserArmy();
            foreach (JSONValue value in json) {
                // Integer is narrowed to int for AddUnit, so codes must fit in 32 bits.
                army.AddUnit((int)value.Integer);
            }
            return army;
        }

        /// <summary>
        /// Each unit becomes an object with id, code, level, target and, when present, equipments;
        /// the army's "rac" value sits beside the units array.
        /// </summary>
        public static JSONObject GetJSON(EnemyArmy army) {
            JSONObject json = new JSONObject();
            json.Add("rac", army.RandomChance);
            JSONArray units = new JSONArray();
            foreach (EnemyUnit u in army.Units) {
                JSONObject eJson = new JSONObject();
                eJson.Add("id", u.Id);
                eJson.Add("code", u.Code);
                eJson.Add("level", u.Level);
                if (u.Equipments != null) {
                    // The identity lambda lets each equipment entry convert implicitly to
                    // JSONValue.
                    eJson.Add("equipments", GetJSONArray(u.Equipments, value => value));
                }
                eJson.Add("target", u.MissionTarget);
                units.Add(eJson);
            }
            json.Add("units", units);
            return json;
        }

        public static EnemyArmy MapEnemyArmy(JSONObject json, Func<int, Dictionary<string, string>, CustomizationInfo> getCustomization) {
            IList<EnemyUnit> enemyUnits = new List<EnemyUnit>();
            int randomChance = json.GetInteger("rac");

            JSONArray unitsArray = json.GetArray("units");
            foreach (JSONValue unitJsonValue in unitsArray) {
                JSONObject unitJson = unitJsonValue.Obj;

                int id = unitJson.GetInteger("id");
                int code = unitJson.GetInteger("code");
                int level = unitJson.GetInteger("level");
                // If GetArray or GetObject yields null, MapList and MapDictionary return null, and
                // that null is passed on for equipment or attributes.
                IList<int> equipment = MapList(unitJson.GetArray("equipments"), value => (int)value.Integer);
                Dictionary<string, string> attributes = MapDictionary(unitJson.GetObject("attributes"), k => k, v => v.Str);

                // The customization is built by the caller's delegate from the unit code and the
                // string attributes, so this class needs no customization lookup of its own.
                CustomizationInfo customization = getCustomization(code, attributes);

                bool target = unitJson.GetBoolean("target");

                enemyUnits.Add(new EnemyUnit(id, code, level, equipment, customization, null, target));
            }
            // All parsed units go into one EnemyWave, whatever grouping they had before
            // serialization.
            return new EnemyArmy(randomChance, new[] { new EnemyWave(enemyUnits) });
        }

        public static JSONArray GetJSON(IList<ICombatEvent> combatEvents) {
            // The method group resolves to the ICombatEvent overload below, so the events keep
            // their order in the array.
            return GetJSONArray(combatEvents, GetJSON);
        }

        /// <summary>
        /// Every event writes its Name under "e"; attack events add attacker and target ids, spell
        /// events add "tu" only when a target exists, and add-unit events add unit id, code and
        /// "vi". Any other event type writes only "e".
        /// </summary>
        public static JSONValue GetJSON(ICombatEvent combatEvent) {
            JSONObject json = new JSONObject();
            json.Add("e", combatEvent.Name);
            if (combatEvent is AttackCombatEvent) {
                AttackCombatEvent attackCombatEvent = (AttackCombatEvent)combatEvent;
                json.Add("au", attackCombatEvent.AttackerUnitId);
                json.Add("tu", attackCombatEvent.TargetUnitId);

            } else if (combatEvent is SpellCombatEvent) {
                SpellCombatEvent spellCombatEvent = (SpellCombatEvent)combatEvent;
                if (spellCombatEvent.TargetUnitId != null) {
                    // TargetUnitId is nullable, so the cast is reached only after the null check.
                    json.Add("tu", (int)spellCombatEvent.TargetUnitId);
                }

            } else if (combatEvent is AddUnitCombatEvent) {
                AddUnitCombatEvent addEvent = (AddUnitCombatEvent)combatEvent;
                json.Add("ui", addEvent.UnitId);
                json.Add("uc", addEvent.UnitCode);
                json.Add("vi", addEvent.VgnUserId);
            }
            return json;
        }

        /// <summary>
        /// The army is parsed with MapEnemyArmy and the same customization delegate, and the wheel
        /// slots become a list of int item values.
        /// </summary>
        public static ArenaPlayer MapArenaPlayer(JSONObject json, Func<int, Dictionary<string, string>, CustomizationInfo> getCustomization) {
            long userId = json.GetLong("userId");
            long vgnId = json.GetLong("vgnId");
            string nickname = json.GetString("nickname");
            int points = json.GetInteger("battlePoint");
            int winBattlePoints = json.GetInteger("winBattlePoints");
            // The JSON key is "lostBattlePoints" while the local is named loseBattlePoints.
            int loseBattlePoints = json.GetInteger("lostBattlePoints");
            EnemyArmy enemyArmy = MapEnemyArmy(json.GetObject("army"), getCustomization);
            IList<int> wheelSlotItems = MapList(json.GetArray("wheelSlots"), value => (int)value.Integer);
            int winnerSlot = json.GetInteger("winnerSlot");
            return new ArenaPlayer(userId, vgnId, nickname, points, winBattlePoints, loseBattlePoints, enemyArmy, wheelSlotItems, winnerSlot);
        }

        /// <summary>
        /// Every part is optional: a missing multiplayerInfo gives ranking id 0, a missing rank
        /// array gives an empty user list, and a missing userRanking gives null.
        /// </summary>
        public static Ranking MapRanking(JSONObject json) {
            JSONObject multiplayerInfoParser = json.GetObject("multiplayerInfo");
            int rankingId = multiplayerInfoParser == null ? 0 : multiplayerInfoParser.GetInteger("rankingId");

            JSONArray rankJsonArray = json.GetArray("rank") ?? new JSONArray();
            // Each rank entry must be a JSON object, because x.Obj is passed straight to
            // MapRankingUser.
            IList<RankingUser> users = MapList(rankJsonArray, x => MapRankingUser(x.Obj));

            JSONObject userRankingJson = json.GetObject("userRanking");
            RankingUser userRanking = userRankingJson == null ? null : MapRankingUser(userRankingJson);

            return new Ranking(rankingId, users, userRanking);
        }

        public static RankingUser MapRankingUser(JSONObject json) {
            long userId = json.GetLong("userId");
            long vgnId = json.GetLong("vgnId");
            // This key is "nickName", while MapArenaPlayer reads "nickname".
            string nickname = json.GetString("nickName");
            int score = json.GetInteger("score");
            int rank = json.GetInteger("rank");
            return new RankingUser(userId, vgnId, nickname, score, rank);
        }

        public static TournamentsInfo MapTournamentsInfo(JSONObject json) {
            int tournamentId = json.GetInteger("tournamentId");
            int rankingId = json.GetInteger("rankingId");
            int currentWeek = json.GetInteger("week") + json.GetInteger("year");
            // finishOn arrives as a long and DateTimeHelper turns it into a DateTime.
            DateTime finish = DateTimeHelper.GetDateTime(json.GetLong("finishOn"));
            // pTId and pRId are read as nullable ints, so the previous tournament and ranking ids
            // can be absent.
            int? previousTournamentId = json.GetNullableInteger("pTId");
            int? previousRankingId = json.GetNullableInteger("pRId");
            return new TournamentsInfo(tournamentId, rankingId, previousTournamentId, previousRankingId, finish, currentWeek);
        }

        // Gaming Stats

        public static JSONObject GetJSON(GamingStats gamingStats) {
            // Only the stats that have a value are written, so an object with only
            // NumberOfSessions = 5 gives {"noss":5}, and one with no values gives {}. Nullable
            // values are cast to float or int before they are added.
            JSONObject json = new JSONObject();
            if (gamingStats.SpendProbability != null) {
                json.Add("sppr", (float)gamingStats.SpendProbability);
            }
            if (gamingStats.SpendPercentile != null) {
                json.Add("sppe", (float)gamingStats.SpendPercentile);
            }
            if (gamingStats.SessionsPercentile != null) {
                json.Add("sspe", (float)gamingStats.SessionsPercentile);
            }
            if (gamingStats.NumberOfSessions != null) {
                json.Add("noss", (int)gamingStats.NumberOfSessions);
            }
            if (gamingStats.NumberOfPurchases != null) {
                json.Add("nop", (int)gamingStats.NumberOfPurchases);
            }
            if (gamingStats.DaysSinceLastPlayed != null) {
                json.Add("dslp", (int)gamingStats.DaysSinceLastPlayed);
            }
            if (gamingStats.ChurnProbability != null) {
                json.Add("chpr", (float)gamingStats.ChurnProbability);
            }
            if (gamingStats.AverageSessionLength != null) {
                json.Add("assl", (float)gamingStats.AverageSessionLength);
            }
            if (gamingStats.HighSpenderProbability != null) {
                json.Add("hspr", (float)gamingStats.HighSpenderProbability);
            }
            if (gamingStats.TotalSpendNext28Days != null) {
                json.Add("tsn28d", (float)gamingStats.TotalSpendNext28Days);
            }
            return json;
        }
    }
}
