/*
 * Holds one combat's data as a report: VgnId, nickname, battle points, the EnemyArmy, the
 * CombatResult, a points delta and a time. Every value is set once in the constructor, and the
 * private setters keep it read-only from outside the class.
 */
using System;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;

namespace Calnorex.Game.Models.Reports {
   public class CombatReport : IReport {
      public CombatReport(long vgnId, string nickname, int battlePoints, EnemyArmy army,
         CombatResult result, int deltaPoints, DateTime time) {
            VgnId = vgnId;
            Nickname = nickname;
            BattlePoints = battlePoints;
            Army = army;
            Result = result;
            DeltaPoints = deltaPoints;
            Time = time;
      }

      public long VgnId{ get; private set; }
      public string Nickname{ get; private set; }
      public int BattlePoints { get; private set; }
      public EnemyArmy Army { get; private set; }
      public CombatResult Result { get; private set; }
      public int DeltaPoints { get; private set; }
      public DateTime Time { get; private set; }
   }
}
