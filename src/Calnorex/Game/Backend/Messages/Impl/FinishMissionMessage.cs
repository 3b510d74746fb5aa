/*
 * Carries the outcome of a mission fight: mission code, seed, result, spells spent, surviving,
 * collected and fallen unit ids, combat events and operation flags. The filled constructor assigns
 * each field, while the empty constructor leaves them for ReadFrom. GetBodyDataJson builds the
 * JSON body, and WriteTo and ReadFrom give a binary round trip that must keep one field order.
 * Both ignore majorVersion.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Contexts;
    using Calnorex.Commons.Utils;
    using Calnorex.Commons.Utils.IO;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Commons.Utils.Collections;
    using Calnorex.Game.Models.Armies;
    using Calnorex.Game.Models.Combat;
    using Calnorex.Game.Models.Combat.Events;
    using Calnorex.Game.Models.Items;

    public class FinishMissionMessage : DeferredMessage {
        private int missionCode;
        private int seed;
        private CombatResult result;
        private Bag<int> usedSpells;
        private IList<int> userSurvivorUnitsIds;
        private IList<int> enemySurvivorUnitsIds;
        /// <summary>
        /// Sent in JSON under the key "boxes".
        /// </summary>
        private IList<int> collectedUnitsIds;
        private IList<int> heroVictimsUnitsIds;
        private IList<ICombatEvent> combatEvents;
        private OperationFlag[] flags;

        /// <summary>
        /// Leaves every field at its default so that ReadFrom can populate it.
        /// </summary>
        public FinishMissionMessage() {
        }
        
        public FinishMissionMessage(int missionCode, int seed, CombatResult result,
                                    Bag<int> usedSpells, IList<int> userSurvivorUnitsIds,
                                    IList<int> enemySurvivorUnitsIds, IList<int> collectedUnitsIds,
                                    IList<int> heroVictimsUnitsIds, IList<ICombatEvent> combatEvents,
                                    OperationFlag[] flags) {
            this.missionCode = missionCode;
            this.seed = seed;
            this.result = result;
            this.usedSpells = usedSpells;
            this.userSurvivorUnitsIds = userSurvivorUnitsIds;
            this.enemySurvivorUnitsIds = enemySurvivorUnitsIds;
            this.collectedUnitsIds = collectedUnitsIds;
            this.heroVictimsUnitsIds = heroVictimsUnitsIds;
            this.combatEvents = combatEvents;
            this.flags = flags;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.combat.FinishMissionRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("mission", missionCode);
            res.Add("seed", seed);
            // The enum name goes into the JSON, while the binary form stores the Int32 value.
            res.Add("result", result.ToString());
            res.Add("usedSpells", JSONHelper.GetJSON(usedSpells));
            res.Add("userSurvivors", new JSONArray(userSurvivorUnitsIds));
            res.Add("enemySurvivors", new JSONArray(enemySurvivorUnitsIds));
            res.Add("heroVictims", new JSONArray(heroVictimsUnitsIds));
            res.Add("boxes", new JSONArray(collectedUnitsIds));
            res.Add("combatsEvents", JSONHelper.GetJSON(combatEvents));
            res.Add("flags", JSONHelper.GetJSON(flags));

            return res;
        }

        /// <summary>
        /// Every collection and the flags must be set, because the counts are read before the
        /// items.
        /// </summary>
        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            writer.Write(missionCode);
            writer.Write(seed);
            writer.Write((Int32) result);
            // Count must match the number of items the foreach yields, since ReadFrom reads
            // exactly that many code and quantity pairs.
            writer.Write(usedSpells.Count);
            foreach (Int32 item in usedSpells) {
                writer.Write(item);
                writer.Write(usedSpells.GetQuantity(item));
            }
            writer.Write(userSurvivorUnitsIds.Count);
            foreach(Int32 id in userSurvivorUnitsIds) {
                writer.Write(id);
            }
            writer.Write(enemySurvivorUnitsIds.Count);
            foreach (Int32 id in enemySurvivorUnitsIds) {
                writer.Write(id);
            }
            // In the binary form the collected ids come before the hero victim ids, unlike the
            // JSON key order, and ReadFrom follows this binary order.
            writer.Write(collectedUnitsIds.Count);
            foreach (Int32 id in collectedUnitsIds) {
                writer.Write(id);
            }
            writer.Write(heroVictimsUnitsIds.Count);
            foreach (Int32 id in heroVictimsUnitsIds) {
                writer.Write(id);
            }
            writer.Write(combatEvents.Count);
            foreach (ICombatEvent combatEvent in combatEvents) {
                IOHelper.Write(combatEvent, writer);
            }
            // Flags go last, in IOHelper's encoding, which ReadFlags must decode in the same way.
            IOHelper.Write(this.flags, writer);
        }

        /// <summary>
        /// Reads fields in exactly the order WriteTo writes them. Moving any block on one side only
        /// shifts every later value, for example a seed being taken as the result.
        /// </summary>
        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            missionCode = reader.ReadInt32();
            seed = reader.ReadInt32();
            result = (CombatResult) reader.ReadInt32();
            int numUsedSpells = reader.ReadInt32();
            usedSpells = new Bag<Int32>();
            for (Int32 i = 0; i < numUsedSpells; i++) {
                // Arguments are evaluated left to right, so the spell code is read before its
                // quantity.
                usedSpells.Add(reader.ReadInt32(), reader.ReadInt32());
            }
            
            int numUserUnitsIds = reader.ReadInt32();
            // The count sets the capacity up front, and a negative count makes the List
            // constructor throw.
            userSurvivorUnitsIds = new List<Int32>(numUserUnitsIds);
            for (Int32 i = 0; i < numUserUnitsIds; i++) {
                userSurvivorUnitsIds.Add(reader.ReadInt32());
            }

            int numEnemyUnitsIds = reader.ReadInt32();
            enemySurvivorUnitsIds = new List<Int32>(numEnemyUnitsIds);
            for (Int32 i = 0; i < numEnemyUnitsIds; i++) {
                enemySurvivorUnitsIds.Add(reader.ReadInt32());
            }
            
            int numCollectedUnitsIds = reader.ReadInt32();
            collectedUnitsIds = new List<Int32>(numCollectedUnitsIds);
            for (Int32 i = 0; i < numCollectedUnitsIds; i++) {
                collectedUnitsIds.Add(reader.ReadInt32());
            }

            int numHeroVictimsIds = reader.ReadInt32();
            heroVictimsUnitsIds = new List<Int32>(numHeroVictimsIds);
            for (Int32 i = 0; i < numHeroVictimsIds; i++) {
                heroVictimsUnitsIds.Add(reader.ReadInt32());
            }
            
            int numCombatEvents = reader.ReadInt32();
            combatEvents = new List<ICombatEvent>(numCombatEvents);
            for (Int32 i = 0; i < numCombatEvents; i++) {
                // Each event is decoded by IOHelper, which must consume exactly what
                // IOHelper.Write produced.
                combatEvents.Add(IOHelper.ReadCombatEvent(reader));
            }

            this.flags = IOHelper.ReadFlags(reader);
        }
    }
}
