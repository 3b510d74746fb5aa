/*
 * Combat event recording that a unit with a given id and code was added for a user id; Name
 * returns the fixed short code "au".
 */
namespace Calnorex.Game.Models.Combat.Events {
    public class AddUnitCombatEvent : ICombatEvent {

        public AddUnitCombatEvent(int unitId, int unitCode, long vgnUserId) {
            this.UnitId = unitId;
            this.UnitCode = unitCode;
            this.VgnUserId = vgnUserId;
        }

        public string Name { get { return "au"; } }
        public int UnitId { get; private set; }
        public int UnitCode { get; private set; }
        public long VgnUserId { get; private set; }

    }
}
