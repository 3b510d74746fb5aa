/*
 * Points growth-state mesh lookups at the groove container path.
 */
using UnityEngine;

public class GrowingGrooveController : GrowingProducerController 
{
	protected override string GrowingStatesContainerPath
	{
		get { return "meshContainer/groove/"; }
	}

}
