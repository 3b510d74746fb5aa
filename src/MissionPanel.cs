/*
 * A panel actor whose enter handler raises the optional OnEnter callback.
 */
using UnityEngine;

public class MissionPanel : Actor {
	
	public System.Action OnEnter;
	
	public MissionPanel(){

	}
	protected override void Init ()
	{
		base.Init ();

	}
	
	public void OnEnterClicked()
	{
		if (OnEnter != null)
		{
			OnEnter();
		}
	}
}
