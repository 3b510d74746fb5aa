/*
 * Carries the outcome of an arena fight: the opponent and their army, the combat result, amulet
 * use, the spells spent, the surviving and fallen unit ids, the combat events and the winning
 * slot. The filled constructor sets every field, and the empty one leaves them unset so that
 * ReadFrom can populate them. GetBodyDataJson renders the fields as a JSON body. WriteTo and
 * ReadFrom form a binary round trip in which both sides must walk the fields in the same order.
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

    public class FinishArenaMessage : DeferredMessage {
        private long opponentId;
        private EnemyArmy enemyArmy;
        private CombatResult result;
        private bool useProtectionAmulet;
        /// <summary>
        /// Spell codes with a quantity each, written as item and quantity pairs rather than as a
        /// flat list.
        /// </summary>
        private Bag<int> usedSpells;
        private IList<int> userSurvivorUnitsIds;
        private IList<int> enemySurvivorUnitsIds;
        private IList<int> heroVictimsUnitsIds;
        private IList<ICombatEvent> combatEvents;
        private int winnerSlotId;

        /// <summary>
        /// Used before ReadFrom; every field stays at its default until ReadFrom assigns it.
        /// </summary>
        public FinishArenaMessage() {

        }

        public FinishArenaMessage(long opponentId, EnemyArmy enemyArmy, CombatResult result,
            bool useProtectionAmulet, Bag<int> usedSpells, IList<int> userSurvivorUnitsIds,
            IList<int> enemySurvivorUnitsIds, IList<int> heroVictimsUnitsIds, IList<ICombatEvent> combatEvents,
            int winnerSlotId) {
                this.opponentId = opponentId;
                this.enemyArmy = enemyArmy;
                this.result = result;
                this.useProtectionAmulet = useProtectionAmulet;
                this.usedSpells = usedSpells;
                this.userSurvivorUnitsIds = userSurvivorUnitsIds;
                this.enemySurvivorUnitsIds = enemySurvivorUnitsIds;
                this.heroVictimsUnitsIds = heroVictimsUnitsIds;
                this.combatEvents = combatEvents;
                this.winnerSlotId = winnerSlotId;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.multiplayer.FinishMultiplayerRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            res.Add("opponentId", opponentId);
            res.Add("opponentArmy", JSONHelper.GetJSON(enemyArmy));
            // The result goes out as the enum member name here but as its Int32 value in WriteTo,
            // so renaming a member changes the JSON and renumbering one changes the binary form.
            res.Add("result", result.ToString());
            res.Add("protectionAmulet", useProtectionAmulet);
            res.Add("usedSpells", JSONHelper.GetJSON(usedSpells));
            res.Add("userSurvivors", new JSONArray(userSurvivorUnitsIds));
            res.Add("enemySurvivors", new JSONArray(enemySurvivorUnitsIds));
            res.Add("heroVictims", new JSONArray(heroVictimsUnitsIds));
            // The key is spelled "combatsEvents", and the finish mission message uses the same
            // spelling.
            res.Add("combatsEvents", JSONHelper.GetJSON(combatEvents));
            res.Add("winnerSlot", winnerSlotId);

            return res;
        }

        /// <summary>
        /// Needs every collection to be non-null, since each one is asked for its Count before its
        /// items are written.
        /// </summary>
        protected override void WriteTo(BinaryWriter writer, Int32 majorVersion) {
            writer.Write(opponentId);
            IOHelper.Write(enemyArmy, writer);
            writer.Write((Int32) result);
            writer.Write(useProtectionAmulet);
            // ReadFrom reads exactly Count pairs, so Count must equal the number of items this
            // foreach yields or every later field is read out of step.
            writer.Write(usedSpells.Count);
            foreach (Int32 item in usedSpells) {
                writer.Write(item);
                writer.Write(usedSpells.GetQuantity(item));
            }
            // Each id list is an Int32 count followed by that many Int32 ids, so an empty list
            // costs only the four-byte zero.
            writer.Write(userSurvivorUnitsIds.Count);
            foreach(Int32 id in userSurvivorUnitsIds) {
                writer.Write(id);
            }
            writer.Write(enemySurvivorUnitsIds.Count);
            foreach (Int32 id in enemySurvivorUnitsIds) {
                writer.Write(id);
            }
            writer.Write(heroVictimsUnitsIds.Count);
            foreach (Int32 id in heroVictimsUnitsIds) {
                writer.Write(id);
            }
            // Each event's encoding belongs to IOHelper, and ReadCombatEvent must consume exactly
            // the bytes that Write produced for it.
            writer.Write(combatEvents.Count);
            foreach (ICombatEvent combatEvent in combatEvents) {
                IOHelper.Write(combatEvent, writer);
            }
            writer.Write(winnerSlotId);
        }

        /// <summary>
        /// Mirrors WriteTo field by field into freshly created collections. A truncated stream
        /// makes BinaryReader throw partway through, leaving some fields already replaced.
        /// </summary>
        protected override void ReadFrom(BinaryReader reader, Int32 majorVersion) {
            opponentId = reader.ReadInt64();
            enemyArmy = IOHelper.ReadEnemyArmy(reader);
            result = (CombatResult) reader.ReadInt32();
            useProtectionAmulet = reader.ReadBoolean();
            int numUsedSpells = reader.ReadInt32();
            usedSpells = new Bag<Int32>();
            for (Int32 i = 0; i < numUsedSpells; i++) {
                // C# evaluates arguments left to right, so the first read is the spell code and
                // the second is its quantity, matching the write order.
                usedSpells.Add(reader.ReadInt32(), reader.ReadInt32());
            }
            
            int numUserUnitsIds = reader.ReadInt32();
            // The count sets the initial capacity, and a negative count makes the List constructor
            // throw.
            userSurvivorUnitsIds = new List<Int32>(numUserUnitsIds);
            for (Int32 i = 0; i < numUserUnitsIds; i++) {
                userSurvivorUnitsIds.Add(reader.ReadInt32());
            }

            int numEnemyUnitsIds = reader.ReadInt32();
            enemySurvivorUnitsIds = new List<Int32>(numEnemyUnitsIds);
            for (Int32 i = 0; i < numEnemyUnitsIds; i++) {
                enemySurvivorUnitsIds.Add(reader.ReadInt32());
            }

            int numHeroVictimsIds = reader.ReadInt32();
            heroVictimsUnitsIds = new List<Int32>(numHeroVictimsIds);
            for (Int32 i = 0; i < numHeroVictimsIds; i++) {
                heroVictimsUnitsIds.Add(reader.ReadInt32());
            }
            
            int numCombatEvents = reader.ReadInt32();
            combatEvents = new List<ICombatEvent>(numCombatEvents);
            for (Int32 i = 0; i < numCombatEvents; i++) {
                combatEvents.Add(IOHelper.ReadCombatEvent(reader));
            }

            // Read last because WriteTo writes it last.
            winnerSlotId = reader.ReadInt32();
        }
    }
}
