/*
 * An Actor whose constructor and Init are both empty, adding no behavior.
 */
using UnityEngine;

public class DevelopCombatScope : Actor
{

    public DevelopCombatScope()
    {

    }

    protected override void Init()
    {
    }
}
