using System.Collections.Generic;
using System.IO;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Utils.Json;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat.Events;

namespace Calnorex.Commons.Utils.IO
{
    /// <summary>
    /// Writes the parts of a message kept on disk in the form they take in the message's JSON, as
    /// one string each, and reads them back.
    /// </summary>
    public static class IOHelper
    {
        /// <summary>
        /// Key under which an array is written, since a string read back must hold an object.
        /// </summary>
        private const string ARRAY = "a";

        public static void Write(IList<OperationFlag> flags, BinaryWriter writer)
        {
            WriteArray(JSONHelper.GetJSON(flags), writer);
        }

        public static OperationFlag[] ReadFlags(BinaryReader reader)
        {
            return new List<OperationFlag>(JSONHelper.MapFlags(ReadArray(reader))).ToArray();
        }

        public static void Write(UserArmy army, BinaryWriter writer)
        {
            WriteArray(JSONHelper.GetJSON(army), writer);
        }

        public static UserArmy ReadUserArmy(this BinaryReader reader)
        {
            return JSONHelper.MapUserArmy(ReadArray(reader));
        }

        /// <summary>
        /// The units' customization is not kept: they read back without one.
        /// </summary>
        public static void Write(EnemyArmy army, BinaryWriter writer)
        {
            writer.Write(JSONHelper.GetJSON(army).ToString());
        }

        public static EnemyArmy ReadEnemyArmy(BinaryReader reader)
        {
            return JSONHelper.MapEnemyArmy(JSONObject.Parse(reader.ReadString()), (code, attributes) => null);
        }

        public static void Write(ICombatEvent combatEvent, BinaryWriter writer)
        {
            writer.Write(JSONHelper.GetJSON(combatEvent).ToString());
        }

        public static ICombatEvent ReadCombatEvent(BinaryReader reader)
        {
            JSONObject json = JSONObject.Parse(reader.ReadString());
            switch (json.GetString("e"))
            {
                case "a":
                    return new AttackCombatEvent(json.GetInteger("au"), json.GetInteger("tu"));
                case "s":
                    return json.ContainsKey("tu") ? new SpellCombatEvent(json.GetInteger("tu")) : new SpellCombatEvent();
                case "au":
                    return new AddUnitCombatEvent(json.GetInteger("ui"), json.GetInteger("uc"), json.GetLong("vi"));
                default:
                    throw new IOException("Unknown combat event " + json.GetString("e"));
            }
        }

        private static void WriteArray(JSONArray array, BinaryWriter writer)
        {
            var json = new JSONObject();
            json.Add(ARRAY, array);
            writer.Write(json.ToString());
        }

        private static JSONArray ReadArray(BinaryReader reader)
        {
            return JSONObject.Parse(reader.ReadString()).GetArray(ARRAY);
        }
    }
}
