/*
 * Carries one quick-time event's tuning values and its outcome between the combat code and the QTE
 * views. The constructor stores the attacking squad and its targets and picks the task from the
 * squad's category. The QTE view later writes Accuracy and TimedOut into it.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Combat.QTE
{
    public class QTEInfo
    {
        //QTE Porperties
        public float InitialDelay = 0.5f;
        /// <summary>
        /// Seconds of tween after the initial delay until the indicator reaches its target. The
        /// views time out at MaxTime plus 0.7.
        /// </summary>
        public float MaxTime = 0.2f;
        public float CompletedDelay = 0.1f;
        public string BackgroundFX = string.Empty;
        public string TapFX = string.Empty;
        public string Easing = "EaseInQuad";

        public float Accuracy;
        public bool TimedOut;

        public QTEInfo(CombatSquad squad, List<CombatSquad> targetSquads)
        {
            Squad = squad;
            TargetSquads = targetSquads;
            Task = GetTask();
            AttackType = Squad.SquadUnit.CategoryMod.Name;
        }

        public CombatSquad Squad { get; private set; }

        public List<CombatSquad> TargetSquads { get; private set; }

        public string Task { get; private set; }

        public string AttackType { get; private set; }

        /// <summary>
        /// Any category other than the four listed gives a null task.
        /// </summary>
        private string GetTask()
        {            
            switch(Squad.SquadUnit.CategoryMod.Name)
            {
                case "precision": return "QTECircles";
                case "magic": return "QTEMultipleCircles";
                case "heavy": return "QTEGrowingCircles";
                case "light": return "QTEProgressBar";
            }

            return null;
        }
    }
}
