/*
 * Shows a producer's growth as child meshes named state0 to state2, switching the active one as
 * production time passes. StateProducing computes the state index and swaps meshes only when it
 * changes; ReadyToProducing hides them and resets the index to -1.
 */
using UnityEngine;

public class GrowingProducerController : ProducerController 
{
	private const string GROWING_STATE_PREFIX = "state";
	private const int GROWING_STATES = 3;
	
	protected virtual string GrowingStatesContainerPath
	{
		get { return "meshContainer/ricePlantation/"; }
	}

	protected int currentGrowingState = -1;
	
	protected override void StateProducing()
	{
		if (isReadyForAction) 
		{
			isReadyForAction = false;
			InteractionStrategy.EndReady();	 
		}
		
		// At 40% of ProducingTotalTime: floor(3 * 0.4) - 1 = 0; below one third the index is -1,
		// which matches no child.
		int newGrowingState = Mathf.FloorToInt((GROWING_STATES * StateElapsedTime) / ProducingTotalTime) - 1;
	
		if (currentGrowingState != newGrowingState)
		{
			SetGrowingState(currentGrowingState, false);
			SetGrowingState(newGrowingState, true);
			
			currentGrowingState = newGrowingState;
		}
			
		base.StateProducing();	
	}
	
	private void SetGrowingState(int state, bool activate)
	{
		 // Children that are not found, such as state-1, are skipped.
		 Transform growingState = this.viewController.transform.FindChild(GrowingStatesContainerPath+GROWING_STATE_PREFIX+state);

		 if (growingState != null)
			growingState.gameObject.SetActive(activate);		
	}
	
	protected override void ReadyToProducing()
	{
		base.ReadyToProducing();
		
		SetGrowingState(currentGrowingState, false);
		SetGrowingState(GROWING_STATES - 1, false);
		
		currentGrowingState = -1;
	}
	
	protected virtual void ProducingToReady()
	{
		SetGrowingState(currentGrowingState, false);
		SetGrowingState(GROWING_STATES - 1, true);		
	}
}
