/*
 * Pairs an opponent name with a distance; EmptyRelation takes the distance from the
 * DefaultDistance of the CombatViewSettings held by the shared settings model.
 */
using Calnorex.Commons.Settings;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Models.Combat.Definitions {
    public class CombatViewRelationOpponentDefinition {

        public CombatViewRelationOpponentDefinition(string opponent, float distance) {
            this.Opponent = opponent;
            this.Distance = distance;
        }

        public string Opponent { get; private set; }
        public float Distance { get; private set; }

        public static CombatViewRelationOpponentDefinition EmptyRelation(string name) {
            return new CombatViewRelationOpponentDefinition(name, SettingsModel.Instance.GetSettings<CombatViewSettings>().DefaultDistance);
        }

    }
}
