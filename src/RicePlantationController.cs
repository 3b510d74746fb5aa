/*
 * Uses the rice plantation mesh container for growth-state lookups.
 */
using UnityEngine;

public class RicePlantationController : GrowingProducerController 
{
	protected override string GrowingStatesContainerPath
	{
		get { return "meshContainer/ricePlantation/"; }
	}
}
