/*
 * Builds the animation plan for one attack: the attacker's start and end animation names, plus one
 * reaction animation, view and damage type per defender, each held in arrays that follow the order
 * of result.ToControllers and result.Hits. GetDefaultAttackAnimations takes every name from the
 * default entries in the combat view settings. GetAttackAnimations first gathers the defense
 * categories of all defenders. It then keeps the attack categories that have animations against
 * any of them and picks one of those at random. For each defender it draws a random animation in
 * that category, and the last draw that finds one sets the attacker's names.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;

public class AttackAnimations
{
    public ActorViewController AttackerView { get; private set; }
    public ActorViewController[] DefendersViews { get; private set; }
    public string AttackerAnimationStart { get; private set; }
    public string AttackerAnimationEnd { get; private set; }
    /// <summary>
    /// One entry per defender; a null entry means that defender plays no reaction, for example
    /// because the hit was already defended or no animation matched.
    /// </summary>
    public string[] DefendersAnimations { get; private set; }
    public DamageType[] DamageTypes { get; private set; }
    
    /// <summary>
    /// The settings are looked up again on every access rather than cached in the class.
    /// </summary>
    private static CombatViewSettings UnitViewSettings {
        get { return SettingsModel.Instance.GetSettings<CombatViewSettings>(); }
    }

    public AttackAnimations(ActorViewController attackerView, ActorViewController[] defendersViews, string attackerAnimationStart, string attackerAnimationEnd, string[] defendersAnimations, DamageType[] damageTypes)
    {
        AttackerView = attackerView;
        DefendersViews = defendersViews;
        AttackerAnimationStart = attackerAnimationStart;
        AttackerAnimationEnd = attackerAnimationEnd;
        DefendersAnimations = defendersAnimations;
        DamageTypes = damageTypes;
    }

    /// <summary>
    /// Expects Hits to be at least as long as ToControllers. Each hit must have at least one attack
    /// status whose definition lists a damage type, because the first of each is read without
    /// checks. The default attack animation is used as both the start and the end name.
    /// </summary>
    public static AttackAnimations GetDefaultAttackAnimations(ActorViewController attackerView, Calnorex.Game.Combat.AttackViewResult result)
    {
        List<ActorViewController> defendersViews = new List<ActorViewController>();
        List<string> defendersAnimations = new List<string>();
        List<DamageType> damageTypes = new List<DamageType>();
        for (int i = 0; i < result.ToControllers.Length; i++)
        {
            var defender = result.ToControllers[i];
            var hit = result.Hits[i];
            defendersViews.Add(defender.viewController);
            // Already defended gives null; otherwise a lethal hit gives the default death
            // animation and any other hit the default get-hit animation.
            defendersAnimations.Add(!hit.AlreadyDefended ? (!hit.Lethal ? UnitViewSettings.AnimationsDefinition.DefaultGetHitAnimation: UnitViewSettings.AnimationsDefinition.DefaultDeathAnimation) : null);
            damageTypes.Add(hit.AttackStatuses[0].Definition.DamageTypes[0]);
        }
        return new AttackAnimations(attackerView, defendersViews.ToArray(), UnitViewSettings.AnimationsDefinition.DefaultAttackAnimation, UnitViewSettings.AnimationsDefinition.DefaultAttackAnimation, defendersAnimations.ToArray(), damageTypes.ToArray());
    }
    
    public static AttackAnimations GetAttackAnimations(ActorViewController attackerView, Calnorex.Game.Combat.AttackViewResult result)
    {
        List<string> validCategories = GetPossibleAttackCategories(result.SelectedAttack.Definition.Categories, result.ToControllers);

        List<ActorViewController> defendersViews = new List<ActorViewController>();
        // When no attack category matches, both attacker names are empty strings and the defender
        // arrays hold only default values (null names, default damage types), with the views still
        // filled.
        if (validCategories.Count <= 0)
        {
            foreach (var defender in result.ToControllers)
            {
                defendersViews.Add(defender.viewController);
            }
            return new AttackAnimations(attackerView, defendersViews.ToArray(), string.Empty, string.Empty, new string[defendersViews.Count], new DamageType[defendersViews.Count]);
        }

        // Picks one valid category by a random index; with three valid categories the index comes
        // from Range(0, 3).
        string selectedAttackCategory = validCategories[RandomUtils.Default.Range(0, validCategories.Count)];

        // These stay null if no defender finds an animation in the chosen category.
        string attackerAnimationStart = null;
        string attackerAnimationEnd = null;

        List<string> defendersAnimations = new List<string>();
        List<DamageType> damageTypes = new List<DamageType>();
        for (int i = 0; i < result.ToControllers.Length; i++)
        {
            var defender = result.ToControllers[i];
            var hit = result.Hits[i];

            // A new animation is picked for each defender and the attacker names are overwritten
            // each time, so the last defender with a matching animation decides the attacker animation.
            var randomAnim = GetRandomCombatAnimation(selectedAttackCategory, defender.Squad.SquadUnit.LevelStatsDefinition.DefenseCategories);
            if (randomAnim != null)
            {
                attackerAnimationStart = randomAnim.AnimationStart;
                attackerAnimationEnd = randomAnim.AnimationName;
            }

            defendersViews.Add(defender.viewController);
            // A defender gets null when its hit was already defended or no animation exists for
            // its own defense categories, even though the category was valid for some other
            // defender.
            defendersAnimations.Add(!hit.AlreadyDefended && randomAnim != null ? (!hit.Lethal ? randomAnim.DefenderAnimation : randomAnim.LethalDefenderAnimation) : null);
            // Uses the first damage type of the first attack status, and falls back to
            // DamageType.None when there is no status or the status lists no damage type.
            if (hit.AttackStatuses != null && hit.AttackStatuses.Count > 0 &&
                hit.AttackStatuses[0].Definition.DamageTypes.Count > 0)
            {
                damageTypes.Add(hit.AttackStatuses[0].Definition.DamageTypes[0]);
            }
            else
            {
                damageTypes.Add(DamageType.None);
            }
        }
        return new AttackAnimations(attackerView, defendersViews.ToArray(), attackerAnimationStart, attackerAnimationEnd, defendersAnimations.ToArray(), damageTypes.ToArray());
    }

    /// <summary>
    /// Merges the defense categories of all defenders into one list without duplicates. An attack
    /// category is therefore valid if it has an animation against any one defender, not against all
    /// of them.
    /// </summary>
    private static List<string> GetPossibleAttackCategories(List<string> attackCategories, CombatUnitController[] defenders)
    {
        List<string> defenderCategories = new List<string>();
        for (int i = 0; i < defenders.Length; i++)
        {
            var defender = defenders[i];
            foreach (var defenseCategory in defender.Squad.SquadUnit.LevelStatsDefinition.DefenseCategories)
            {
                if (!defenderCategories.Contains(defenseCategory))
                {
                    defenderCategories.Add(defenseCategory);
                }
            }
        }
        // Returns each attack category once, in the order the filtered animations list them.
        var possibleAnimations = FilterDefenseCategoryAnimations(UnitViewSettings.GetPossibleAnimations(attackCategories, defenderCategories));
        List<string> validCategories = new List<string>();
        foreach (var possibleAnimation in possibleAnimations)
        {
            if (!validCategories.Contains(possibleAnimation.AttackCategory))
            {
                validCategories.Add(possibleAnimation.AttackCategory);
            }
        }
        return validCategories;
    }

    /// <summary>
    /// Returns null when the filtered list is null or empty; otherwise returns one of its entries
    /// at random.
    /// </summary>
    private static CombatAnimation GetRandomCombatAnimation(string attackCategory, List<string> defenderCategories)
    {
        var possibleAnimations = FilterDefenseCategoryAnimations(UnitViewSettings.GetPossibleAnimations(attackCategory, defenderCategories));
        if (possibleAnimations != null && possibleAnimations.Count > 0)
        {
            return possibleAnimations[RandomUtils.Default.Range(0, possibleAnimations.Count)];
        }
        return null;
    }

    /// <summary>
    /// Animations with a non-empty DefenderCategory take priority. If any exist, only they are
    /// returned; otherwise the list is returned unchanged. For example, [A with no defender
    /// category, B with "armored"] gives [B], while [A] alone gives [A].
    /// </summary>
    private static List<CombatAnimation> FilterDefenseCategoryAnimations(List<CombatAnimation> possibleAnimations)
    {
        List<CombatAnimation> encounteredInDefenseAnimations = new List<CombatAnimation>();
        foreach (var possibleAnimation in possibleAnimations)
        {
            if (!string.IsNullOrEmpty(possibleAnimation.DefenderCategory))
            {
                encounteredInDefenseAnimations.Add(possibleAnimation);
            }
        }

        if (encounteredInDefenseAnimations.Count > 0)
        {
            return encounteredInDefenseAnimations;
        }
        return possibleAnimations;
    }
}
