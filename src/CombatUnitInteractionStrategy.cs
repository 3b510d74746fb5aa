/*
 * Interaction strategy for combat units that only declares that no context is required.
 */
using UnityEngine;
using Calnorex.Commons.Interaction;

public class CombatUnitInteractionStrategy : InteractionStrategy
{
	public override bool RequiresContext { 
		get { return false; }
	}

}
