using Calnorex.Game.Models.Units;

/// <summary>
/// The controller of a unit that fights on foot: it plays its get-hit animation only while it is
/// hit-animable, and learns of a hit's attack type before the hit lands.
/// </summary>
public class CombatInfantryUnitController : CombatUnitController
{
    /// <summary>
    /// Whether a hit plays the unit's own get-hit animation.
    /// </summary>
    public virtual bool HitAnimable
    {
        get { return true; }
    }

    public virtual void PreGetHit(int damage, AttackType attackType)
    {
        PreGetHit(damage);
    }

    protected override void PlayGetHitAnimation()
    {
        if (HitAnimable)
        {
            base.PlayGetHitAnimation();
        }
    }
}
