/*
 * Combat event naming an attacking unit id and a target unit id, identified by the fixed Name "a".
 */
namespace Calnorex.Game.Models.Combat.Events {

    public class AttackCombatEvent : ICombatEvent {

        public AttackCombatEvent(int attackerUnitId, int targetUnitId) {
            this.AttackerUnitId = attackerUnitId;
            this.TargetUnitId = targetUnitId;
        }

        public string Name { get { return "a"; } }
        public int AttackerUnitId { get; private set; }
        public int TargetUnitId { get; private set; }

    }
}
