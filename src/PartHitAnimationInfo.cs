/*
 * Records which part was hit and with what attack type, for queuing on the main part.
 */
using Calnorex.Game.Models.Units;

public class PartHitAnimationInfo
{
    public PartHitAnimationInfo(CombatYammaFinalFormPartController part, AttackType attackType)
    {
        Part = part;
        AttackType = attackType;
    }
    
    public CombatYammaFinalFormPartController Part { get; private set; }
    public AttackType AttackType { get; private set; }
}
