/*
 * Holds the names that describe one combat animation: the start and animation names, the attack
 * and defender categories, and the defender's normal and lethal reaction animations. All six are
 * fixed in the constructor.
 */
namespace Calnorex.Game.Models.Units.Definitions {
   public class CombatAnimation {
      public CombatAnimation(string animationStart, string animationName, string attackCategory, string defenderCategory, 
         string defenderAnimation, string lethalDefenderAnimation) {
         AnimationStart = animationStart;
         AnimationName = animationName;
         AttackCategory = attackCategory;
         DefenderCategory = defenderCategory;
         DefenderAnimation = defenderAnimation;
         LethalDefenderAnimation = lethalDefenderAnimation;
      }

      public string AnimationStart{ get; private set; }
      public string AnimationName { get; private set; }
      public string AttackCategory { get; private set; }
      public string DefenderCategory { get; private set; }
      public string DefenderAnimation { get; private set; }
      public string LethalDefenderAnimation { get; private set; }

      /// <summary>
      /// The debug text leaves out AttackCategory and DefenderCategory, so two instances differing
      /// only in those print the same string.
      /// </summary>
      public override string ToString() {
         return "[CombatAnimation>> AnimationStart: " + AnimationStart + " AnimationName: " + AnimationName + " DefenderAnimation: " + DefenderAnimation
                + " LethalDefenderAnimation: " + LethalDefenderAnimation + "]";
      }
   }
}
