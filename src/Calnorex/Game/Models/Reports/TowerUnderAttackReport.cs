/*
 * A report carrying a tower code and a time, both set only in the constructor.
 */
using System;

namespace Calnorex.Game.Models.Reports {
   public class TowerUnderAttackReport : IReport {
      public TowerUnderAttackReport(int towerCode, DateTime time) {
         TowerCode = towerCode;
         Time = time;
      }

      public int TowerCode { get; private set; }
      public DateTime Time { get; private set; }
   }
}
