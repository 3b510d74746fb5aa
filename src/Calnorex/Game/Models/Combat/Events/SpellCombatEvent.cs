/*
 * Combat event identified by the fixed Name "s", with an optional target unit id.
 */
namespace Calnorex.Game.Models.Combat.Events {

    public class SpellCombatEvent : ICombatEvent {

        public SpellCombatEvent() {
            // Left null when the event is built without a target.
            this.TargetUnitId = null;
        }

        public SpellCombatEvent(int targetUnitId) {
            this.TargetUnitId = targetUnitId;
        }

        public string Name { get { return "s"; } }
        public int? TargetUnitId { get; private set; }

    }
}
